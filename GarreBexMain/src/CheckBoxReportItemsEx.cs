/*
 * Models a test report and groups of reports. CheckBoxReportItemsEx carries an instrument name,
 * serial, optional test date and overall status, plus a CheckBoxItemsCollectionEx of row items.
 * CheckBoxReportItemsCollectionEx holds several such reports. Both collections are typed wrappers
 * over CollectionBase that cast elements back to their type when they are read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarreBex.Main 
{
    #region CheckBoxReportItemsEx
    public class CheckBoxReportItemsEx
    {
        private string instrumentName;
        private string serial;
        /// <summary>
        /// This is nullable, so a report can exist with no test date.
        /// </summary>
        private DateTime? testDate;   
        private string overallStatus;

        #region Properties Definitions

        public string InstrumentName
        {
            get { return this.instrumentName; }
            set { this.instrumentName = value; }
        }

        public string Serial
        {
            get { return this.serial; }
            set { this.serial = value; }
        }

        public DateTime? TestDate
        {
            get { return this.testDate; }
            set { this.testDate = value; }
        }

        public string OverallStatus
        {
            get { return this.overallStatus; }
            set { this.overallStatus = value; }
        }

        public CheckBoxItemsCollectionEx CheckBoxCollection
        {
            get { return checkBoxCollection; }
            set { checkBoxCollection = value; }
        }
        /// <summary>
        /// The initializer gives every new report an empty row collection, so CheckBoxCollection is
        /// non-null until a caller assigns null.
        /// </summary>
        CheckBoxItemsCollectionEx checkBoxCollection = new CheckBoxItemsCollectionEx();
        #endregion Properties Definitions
    }
    #endregion CheckBoxReportItemsEx

    #region CheckBoxItemsCollectionEx
    public class CheckBoxItemsCollectionEx : CollectionBase
    {
        #region CollectionBase members
        public void Add(CheckBoxReportItemEx appliance)
        {
            // Going through List runs CollectionBase's validation, which rejects a null item with
            // ArgumentNullException.
            this.List.Add(appliance);
        }

        public void AddRange(CheckBoxReportItemEx[] appliance)
        {
            // InnerList bypasses the validation hooks, so null elements in the array are added
            // without error. A null array throws ArgumentNullException.
            this.InnerList.AddRange(appliance);
        }

        public bool Contains(CheckBoxReportItemEx appliance)
        {
            // Matching uses Equals, which CheckBoxReportItemEx does not override, so only the same
            // instance matches. A copy from CreateShallowCopy gives false.
            return this.List.Contains(appliance);
        }

        public int IndexOf(CheckBoxReportItemEx appliance)
        {
            return this.List.IndexOf(appliance);
        }

        public void Insert(int index, CheckBoxReportItemEx appliance)
        {
            // The index must be from 0 to Count inclusive, or ArgumentOutOfRangeException is
            // thrown.
            this.List.Insert(index, appliance);
        }

        public void Remove(CheckBoxReportItemEx appliance)
        {
            // CollectionBase throws ArgumentException when the item is not in the list, so an
            // absent item is an error rather than a no-op.
            this.List.Remove(appliance);
        }
        #endregion CollectionBase members

        public CheckBoxReportItemEx GetReportAppliance(int i)
        {
            // An index outside 0 to Count minus 1 throws ArgumentOutOfRangeException.
            return (CheckBoxReportItemEx)this.List[i];
        }
    }
    #endregion CheckBoxItemsCollectionEx

    #region CheckBoxReportItemsCollectionEx
    public class CheckBoxReportItemsCollectionEx : CollectionBase
    {
        #region CollectionBase members
        public void Add(CheckBoxReportItemsEx room)
        {
            this.List.Add(room);
        }

        public void AddRange(CheckBoxReportItemsEx[] room)
        {
            // As with the row collection, InnerList skips validation, so null reports in the array
            // are accepted.
            this.InnerList.AddRange(room);
        }

        public bool Contains(CheckBoxReportItemsEx room)
        {
            return this.List.Contains(room);
        }

        public int IndexOf(CheckBoxReportItemsEx room)
        {
            return this.List.IndexOf(room);
        }

        public void Insert(int index, CheckBoxReportItemsEx room)
        {
            this.List.Insert(index, room);
        }

        public void Remove(CheckBoxReportItemsEx room)
        {
            this.List.Remove(room);
        }
        #endregion CollectionBase members

        public CheckBoxReportItemsEx GetRoomPATReport(int i)
        {
            // Reads by position with the same range rule as GetReportAppliance.
            return (CheckBoxReportItemsEx)this.List[i];
        }
    }
    #endregion CheckBoxReportItemsCollectionEx
}
