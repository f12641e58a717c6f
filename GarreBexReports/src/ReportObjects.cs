using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreBex.Reports
{
    /// <summary>
    /// Collection of Appliance report objects
    /// </summary>
    public class ApplianceReportCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Add a one appliance to the collection
        /// </summary>
        /// <param name="appliance"></param>
        public void Add(PATStiReportAppliance appliance)
        {
            // Going through List runs OnValidate, which rejects a null appliance with
            // ArgumentNullException.
            this.List.Add(appliance);
        }

        /// <summary>
        /// Add a one appliance to the collection
        /// </summary>
        /// <param name="appliance"></param>
        public void Add(XAStiReportAppliance appliance)
        {
            // An XAStiReportAppliance is a PATStiReportAppliance, so GetReportAppliance reads it
            // back like the PAT appliances beside it.
            this.List.Add(appliance);
        }

        /// <summary>
        /// Add a range of appliances to the collection
        /// </summary>
        /// <param name="appliance"></param>
        public void AddRange(PATStiReportAppliance[] appliance)
        {
            // InnerList skips the CollectionBase On* hooks and null checks, so null elements are
            // accepted here, unlike in Add. A null array throws ArgumentNullException.
            this.InnerList.AddRange(appliance);
        }

        /// <summary>
        /// Test whether the particular appliance is in the collection
        /// </summary>
        /// <param name="appliance"></param> 
        /// <returns></returns>
        public bool Contains(PATStiReportAppliance appliance)
        {
            // Matching uses Equals on the stored items, so it compares references unless the
            // appliance type overrides Equals.
            return this.List.Contains(appliance);
        }

        /// <summary>
        /// Index of a particular appliance
        /// </summary>
        /// <param name="appliance"></param>
        /// <returns></returns>
        public int IndexOf(PATStiReportAppliance appliance)
        {
            // Returns -1 when the appliance is not in the collection.
            return this.List.IndexOf(appliance);
        }

        /// <summary>
        /// Insert an appliance at the index position specified
        /// </summary>
        /// <param name="index"></param>
        /// <param name="appliance"></param>
        public void Insert(int index, PATStiReportAppliance appliance)
        {
            // The index may equal Count, which appends the appliance. Any value below 0 or above
            // Count throws ArgumentOutOfRangeException.
            this.List.Insert(index, appliance);
        }

        /// <summary>
        /// Remove appliance from the collection
        /// </summary>
        /// <param name="appliance"></param>
        public void Remove(PATStiReportAppliance appliance)
        {
            // Only the first match is removed. An appliance that is not in the collection throws
            // ArgumentException.
            this.List.Remove(appliance);
        }

        /// <summary>
        /// Get appliance from collection
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public PATStiReportAppliance GetReportAppliance(int i)
        {
            // The cast assumes a PATStiReportAppliance at position i. An index outside 0..Count-1
            // throws ArgumentOutOfRangeException.
            return (PATStiReportAppliance)this.List[i];
        }
    }


    /// <summary>
    /// Collection of RoomPATReport
    /// </summary>
    public class RoomPATReportCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Add a one room-PAT-Report to the collection
        /// </summary>
        /// <param name="room"></param>
        public void Add(RoomPATReport room)
        {
            this.List.Add(room);
        }

        /// <summary>
        /// Add a range of room-PAT-Report to the collection
        /// </summary>
        /// <param name="room"></param>
        public void AddRange(RoomPATReport[] room)
        {
            // Like the appliance AddRange, this bypasses the validation hooks and allows null
            // rooms.
            this.InnerList.AddRange(room);
        }

        /// <summary>
        /// Test whether the particular room-PAT-Report is in the collection
        /// </summary>
        /// <param name="room"></param> 
        /// <returns></returns>
        public bool Contains(RoomPATReport room)
        {
            return this.List.Contains(room);
        }

        /// <summary>
        /// Index of a particular room-PAT-Report
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public int IndexOf(RoomPATReport room)
        {
            return this.List.IndexOf(room);
        }

        /// <summary>
        /// Insert a room-PAT-Report at the index position specified
        /// </summary>
        /// <param name="index"></param>
        /// <param name="room"></param>
        public void Insert(int index, RoomPATReport room)
        {
            this.List.Insert(index, room);
        }

        /// <summary>
        /// Remove room-PAT-Report from the collection
        /// </summary>
        /// <param name="room"></param>
        public void Remove(RoomPATReport room)
        {
            // A room that is not in the collection throws ArgumentException, and only the first
            // match is removed.
            this.List.Remove(room);
        }

        /// <summary>
        /// Get room-PAT-Report from collection
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public RoomPATReport GetRoomPATReport(int i)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
            return (RoomPATReport)this.List[i];
        }
    }
}
