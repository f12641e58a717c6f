/*
 * Turns a collection of appliance rows into the data the PAT report templates bind to: a per-room
 * list of all appliances, a per-room list of failed ones, and the first-page figures. A single
 * pass fills all three, grouping consecutive rows of the same premises. During the same pass it
 * tracks the earliest and latest test date, the earliest retest date and whether any row failed.
 * Derived reports either call InitializeDatas from their constructors or override it.
 */
using System;
using Stimulsoft.Report;
using GarreBex.BusinessLayer;

namespace GarreBex.Reports
{
    public abstract class PATZVEHReport : ZVEHReport
    {
        public PATZVEHReport()
        {
        }

        /// <summary>
        /// This constructor only groups the data; it does not load or show any report.
        /// </summary>
        public PATZVEHReport(GarreBex.BusinessLayer.ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            InitializeDatas(appliancesParameter);
        }

        /// <summary>
        /// The input must hold at least one row, because the first row is read directly to seed the
        /// start date.
        /// </summary>
        protected virtual void InitializeDatas(GarreBex.BusinessLayer.ApplianceRowCollection appliancesParameter)
        {
            this.appliances = new RoomPATReportCollection();
            this.failedAppliances = new RoomPATReportCollection();
            this.firstPageVariables = new ReportData();

            RoomPATReport roomPatReport = new RoomPATReport();
            RoomPATReport failedAppliancesroomPatReport = new RoomPATReport();

            // The start date is seeded from the first row; a null test date gives MinValue, which
            // the first real test date found replaces. For example, a first row with no date and
            // later rows dated the 3rd and the 5th leave StartTesting at the 3rd.
            firstPageVariables.StartTesting = appliancesParameter[0].IsTestDateNull() ? DateTime.MinValue : appliancesParameter[0].TestDate;
            // MaxValue lets the first retest date found win the comparison below; if no row has a
            // retest date, NextInspection stays at MaxValue.
            firstPageVariables.NextInspection = DateTime.MaxValue;

            foreach (BrowserDataSet.AppliancesRow applianceRow in appliancesParameter)
            {
                if (roomPatReport.RoomId != applianceRow.PremisesId)
                {
                    if (roomPatReport.RoomId != 0)
                    {
                        this.appliances.Add(roomPatReport);
                    }

                    roomPatReport = new RoomPATReport();

                    roomPatReport.RoomId = applianceRow.PremisesId;

                    roomPatReport.Project = applianceRow.PremisesRow.ProjectsRow.Name;

                    if (applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                    {
                        roomPatReport.Building = applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                    }
                    else
                    {
                        roomPatReport.Building = "";
                    }

                    roomPatReport.RoomName = applianceRow.PremisesRow.Name;
                }

                // Every row goes into the room list, including failed ones, which are also added
                // to the failed list below.
                roomPatReport.PatReportAppliancesCollection.Add(new PATStiReportAppliance(applianceRow));

                // Any FAIL sets FaultsFound to true for good, and a PASS sets it to false only
                // while it is not already true. For example, PASS, FAIL, PASS ends true, and rows
                // with no status leave it unchanged.
                if (!applianceRow.IsStatusNull() && applianceRow.Status == (short)InstrumentPlugins.Status.FAIL)
                {
                    firstPageVariables.FaultsFound = true;

                    // Failed rows are grouped the same way but only among themselves, so passing
                    // rows in between do not split a room's failed group: room 5 FAIL, room 5
                    // PASS, room 5 FAIL yields one failed entry with two rows.
                    if (failedAppliancesroomPatReport.RoomId != applianceRow.PremisesId)
                    {
                        if (failedAppliancesroomPatReport.RoomId != 0)
                        {
                            this.failedAppliances.Add(failedAppliancesroomPatReport);
                        }

                        failedAppliancesroomPatReport = new RoomPATReport();

                        failedAppliancesroomPatReport.RoomId = applianceRow.PremisesId;

                        failedAppliancesroomPatReport.Project = applianceRow.PremisesRow.ProjectsRow.Name;

                        if (applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                        {
                            failedAppliancesroomPatReport.Building = applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                        }
                        else
                        {
                            failedAppliancesroomPatReport.Building = "";
                        }

                        failedAppliancesroomPatReport.RoomName = applianceRow.PremisesRow.Name;
                    }

                    failedAppliancesroomPatReport.PatReportAppliancesCollection.Add(new PATStiReportAppliance(applianceRow));
                    
                }
                else if (firstPageVariables.FaultsFound != true && !applianceRow.IsStatusNull() && applianceRow.Status == (short)InstrumentPlugins.Status.PASS)
                {
                    firstPageVariables.FaultsFound = false;
                }

                if (!applianceRow.IsTestDateNull()) 
                {
                    if (firstPageVariables.StartTesting == DateTime.MinValue || DateTime.Compare(applianceRow.TestDate, firstPageVariables.StartTesting) < 0)
                    {
                        firstPageVariables.StartTesting = applianceRow.TestDate;
                    }

                    // EndTesting is not seeded here, so it starts from the value ReportData holds
                    // and any later test date replaces it; test dates on the 3rd and the 5th end
                    // at the 5th.
                    if (DateTime.Compare(applianceRow.TestDate, firstPageVariables.EndTesting) > 0)
                    {
                        firstPageVariables.EndTesting = applianceRow.TestDate;
                    }
                }

                if (!applianceRow.IsRetestDateNull()) 
                {
                    // Keeps the earliest retest date: retest dates on the 10th and the 8th leave
                    // NextInspection at the 8th.
                    if (DateTime.Compare(applianceRow.RetestDate, firstPageVariables.NextInspection) < 0)
                    {
                        firstPageVariables.NextInspection = applianceRow.RetestDate;
                    }
                }
            }

            // Closes the last open groups, which the loop never adds; a group still at RoomId 0
            // held no room and is skipped.
            if(roomPatReport.RoomId != 0)
            {
                this.appliances.Add(roomPatReport);
            }

            if(failedAppliancesroomPatReport.RoomId != 0)
            {
                this.failedAppliances.Add(failedAppliancesroomPatReport);
            }
        }
    }
}
