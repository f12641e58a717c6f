/*
 * Models a loop-impedance test against a fuse. It holds the fuse type, the chosen time and current
 * as indexes into option lists that depend on that type, and the measured Z, Isc, R and Xl values.
 * The fuse limit is looked up in per-type tables indexed by time and current, and Status compares
 * the measured Isc with that limit. SetFunction loads state either from an instrument Function or
 * from the dataset tables; when tables were given, later property changes raised through
 * OnPropertyChanged are written back to their rows. GetFunction builds a ZLoop function from the
 * same state, and the IEditableObject methods snapshot and restore the fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using System.Xml.Serialization;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.BusinessLayer.Factories;
using GarreBex.Util;
using GarreBex.BusinessLayer.Properties;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    [Serializable]
    public class FuseFunction : AFunction, IEditableObject
    {
        /// <summary>
        /// Both SetFunction overloads assign this field directly and bypass FuzeType, so loading a
        /// fuse type does not clear the time and current indexes.
        /// </summary>
        private FuseType fuseType;
        /// <summary>
        /// Measured values. The parameterless constructor gives each one an empty StoredValue
        /// carrying its unit.
        /// </summary>
        private StoredValue zResult;
        private StoredValue iscResult;
        private StoredValue rResult;
        private StoredValue xlResult;

        /// <summary>
        /// Unit stamped on the StoredValue that GetFuseLimit returns.
        /// </summary>
        private readonly string limitUnit = "A";
        private readonly string zResultUnit = "Ohm";
        private readonly string iscResultUnit = "A";
        private readonly string rResultUnit = "Ohm";
        private readonly string xlResultUnit = "Ohm";

        /// <summary>
        /// -1 means nothing is selected. While either index is -1, GetFunction and GetFuseLimit
        /// return null and OnPropertyChanged skips the write-back.
        /// </summary>
        private int currentIndex = -1;
        private int timeIndex = -1;
        /// <summary>
        /// Multiplier used only in the limit formula of the BS and ALPHATEK types in GetFuseLimit;
        /// the limits of the other types ignore it.
        /// </summary>
        private double iscZFactor = 1.0;

        /// <summary>
        /// Snapshot taken by BeginEdit and put back by CancelEdit.
        /// </summary>
        private FuseType originalFuseType;
        private int originalCurrentIndex;
        private int originalTimeIndex;
        private double originalIscZFactor;
        private StoredValue originalZResult;
        private StoredValue originalIscResult;
        private StoredValue originalRResult;
        private StoredValue originalXlResult;

        /// <summary>
        /// True from BeginEdit until EndEdit or CancelEdit; CancelEdit does nothing unless it is
        /// set.
        /// </summary>
        private bool editing;
        /// <summary>
        /// Bound by the table-based SetFunction. While either table is null, updateDataSource
        /// returns at once, so edits are not written anywhere.
        /// </summary>
        private TestResultsDataSet.FunctionParametersDataTable parameters;
        private TestResultsDataSet.TestResultsDataTable results;

        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public FuseFunction()
        {
            this.zResult = new StoredValue(zResultUnit);
            this.iscResult = new StoredValue(iscResultUnit);
            this.rResult = new StoredValue(rResultUnit);
            this.xlResult = new StoredValue(xlResultUnit);
        }

        public FuseFunction(FuseType fuseType, string time, string current)
            : this()
        {
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so the four result fields stay
        /// null until SetFunction or a result setter assigns them. Isc is judged with the
        /// AboveLimit rule.
        /// </summary>
        public FuseFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
            : base(applianceRow, name)
        {
            this.Name = name;
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.AboveLimit;
        }

        #region IFunction Members

        /// <summary>
        /// Builds a ZLoop function with FuseType, Current and Time parameters and four limit
        /// results, of which only Isc carries the fuse limit and the overall status. Returns null
        /// when either index is unset, or when any step throws (for example a null result field or
        /// an index past the option list); such failures are logged.
        /// </summary>
        public override Function GetFunction()
        {
            if (TimeIndex == -1 || CurrentIndex == -1)
            {
                return null;
            }

            Function zLoop = new Function("ZLoop");

            try
            {
                zLoop.Parameters.Add("FuseType", fuseType.ToString());
                zLoop.Parameters.Add("Current", this.CurrentOptions[this.CurrentIndex]);
                zLoop.Parameters.Add("Time", this.TimeOptions[this.TimeIndex]);

                // Null when the fuse type has no limit table, such as NO; the Isc limit is then
                // left null.
                StoredValue iscLimit = this.GetFuseLimit();

                zLoop.Status = (Status)this.Status;
                LimitResults limitResults;
                limitResults = new LimitResults()
                {
                    Name = "Z",
                };
                limitResults.Results.Add(this.zResult.ToString());
                zLoop.LimitResultsCollection.Add(limitResults);
        
                limitResults = new LimitResults()
                {
                    Name = "Isc",
                    Limit1 = iscLimit != null ? iscLimit.ToString() : null
                };
                limitResults.Results.Add(this.iscResult.ToString(), (Status)this.Status);
                zLoop.LimitResultsCollection.Add(limitResults);

                limitResults = new LimitResults()
                {
                    Name = "R",
                };
                limitResults.Results.Add(this.rResult.ToString());
                zLoop.LimitResultsCollection.Add(limitResults);

                limitResults = new LimitResults()
                {
                    Name = "Xl",
                };
                limitResults.Results.Add(this.xlResult.ToString());
                zLoop.LimitResultsCollection.Add(limitResults);
            }
            catch (Exception ex)
            {
                this.logger.ErrorException("ZLoop function parsing failed.", ex);
                zLoop = null;
            }

            return zLoop;
        }

        /// <summary>
        /// The tables are bound before anything is read. Because of that, once both indexes are
        /// valid, setting CurrentIndex below already writes FuseType, Current and Time back into
        /// these same rows. An exception is logged and stops the load partway: fields read so far
        /// stay, and the tables stay bound.
        /// </summary>
        public void SetFunction(TestResultsDataSet.FunctionParametersDataTable parameters, TestResultsDataSet.TestResultsDataTable results)
        {
            this.parameters = parameters;
            this.results = results;

            try
            {
                string currentValue = null;
                foreach (TestResultsDataSet.FunctionParametersRow param in parameters.Rows)
                {
                    if (param.Name.Equals("FuseType"))
                    {
                        // Enum.Parse throws on an unknown name, which ends the load through the
                        // catch below.
                        fuseType = (FuseType)Enum.Parse(typeof(FuseType), param.Value);
                    }
                    else if (param.Name.Equals("Current"))
                    {
                        // The current options for BS88, BS3036 and BS1361 depend on the time
                        // index, so Current is resolved after all rows are read. A value not in
                        // the list gives -1.
                        currentValue = param.Value;
                    }
                    else if (param.Name.Equals("Time"))
                    {
                        // TimeOptions depends on fuseType, so a Time row read before the FuseType
                        // row is looked up against the previous fuse type. A value that is not in
                        // the list gives -1.
                        this.TimeIndex = Array.IndexOf<string>(this.TimeOptions, param.Value);
                    }
                    else
                    {
                        this.logger.Warn("Unexpected parameter: {0}", param.Name);
                    }
                }

                if (currentValue != null)
                {
                    this.CurrentIndex = Array.IndexOf<string>(this.CurrentOptions, currentValue);
                }

                // Result fields are assigned directly, without the setters, so no change
                // notification or write-back happens for them.
                foreach (TestResultsDataSet.TestResultsRow limitResult in results.Rows)
                {
                    if (limitResult.LimitName.Equals("Z"))
                    {
                        this.zResult = new StoredValue(limitResult.Result);
                    }
                    else if (limitResult.LimitName.Equals("Isc"))
                    {
                        this.iscResult = new StoredValue(limitResult.Result);
                    }
                    else if (limitResult.LimitName.Equals("R"))
                    {
                        this.rResult = new StoredValue(limitResult.Result);
                    }
                    else if (limitResult.LimitName.Equals("Xl"))
                    {
                        this.xlResult = new StoredValue(limitResult.Result);
                    }
                    else
                    {
                        this.logger.Warn("Unexpected limitResults: {0}", limitResult.LimitName);
                    }
                }
            }
            catch (Exception ex)
            {
                this.logger.ErrorException("Error creating function.", ex);
            }
        }

        /// <summary>
        /// Reads parameters in the order they arrive. Unlike the table overload, Current is looked
        /// up as soon as it is met.
        /// </summary>
        public override void SetFunction(Function function)
        {
            try
            {
                foreach (Parameter param in function.Parameters)
                {
                    if (param.Name.Equals("FuseType"))
                    {
                        fuseType = (FuseType)Enum.Parse(typeof(FuseType), param.Value);
                    }
                    else if (param.Name.Equals("Current"))
                    {
                        // The lookup uses the time index in force at this moment. For BS88, BS3036
                        // and BS1361 a Time parameter that comes later can lower the maximum, and
                        // the TimeIndex setter then clears this index. GetFunction emits Current
                        // before Time.
                        this.CurrentIndex= Array.IndexOf<string>(this.CurrentOptions, param.Value);
                    }
                    else if (param.Name.Equals("Time"))
                    {
                        this.TimeIndex = Array.IndexOf<string>(this.TimeOptions, param.Value);
                    }
                    else
                    {
                        this.logger.Warn("Unexpected parameter: {0}", param.Name);
                    }
                }

                // Only the first result of each limit is read.
                foreach (LimitResults limit in function.LimitResultsCollection)
                {
                    if (limit.Name.Equals("Z"))
                    {
                        this.zResult = new StoredValue(
                            limit.Results[0].Value);
                    }
                    else if (limit.Name.Equals("Isc"))
                    {
                        this.iscResult = new StoredValue(
                            limit.Results[0].Value);
                    }
                    else if (limit.Name.Equals("R"))
                    {
                        this.rResult = new StoredValue(
                            limit.Results[0].Value);
                    }
                    else if (limit.Name.Equals("Xl"))
                    {
                        this.xlResult = new StoredValue(
                            limit.Results[0].Value);
                    }
                    else
                    {
                        this.logger.Warn("Unexpected limitResults: {0}", limit.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                this.logger.ErrorException("Error parsing function.", ex);
            }
        }

        public override void FindTrend(IFunction function)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Changing the type invalidates both indexes, because both option lists depend on it.
        /// CurrentIndex and TimeIndex are cleared first, so their notifications, and this one, meet
        /// an index at -1 and write nothing back. The FuseType row is rewritten only once Current
        /// or Time is chosen again.
        /// </summary>
        public FuseType FuzeType
        {
            get
            {
                return this.fuseType;
            }
            set
            {
                this.fuseType = value;
                this.CurrentIndex = -1;
                this.TimeIndex = -1;
                this.OnPropertyChanged("FuzeType");
            }
        }

        /// <summary>
        /// Returns a copy of the type's current list cut to getMaxCurrentIndex() + 1 entries; for B
        /// that is the first 10. For BS88 the length also follows the time index: 14 entries at
        /// time index 2, otherwise 8. Returns null when the dictionary holds null for the type.
        /// </summary>
        public string[] CurrentOptions
        {
            get
            {
                string[] currentOptions = null;
                int maxIndex = this.getMaxCurrentIndex();
                if (maxIndex == -1)
                {
                    return null;
                }

                if (FuseDefinitions.CurrentDictionary[fuseType] != null)
                {
                    currentOptions =
                        new string[FuseDefinitions.CurrentDictionary[fuseType].Length];
                    FuseDefinitions.CurrentDictionary[fuseType].CopyTo(currentOptions, 0);

                    Array.Resize<string>(ref currentOptions, maxIndex + 1);
                }

                return currentOptions;
            }
        }

        /// <summary>
        /// Types in the IsAlphatek group use BS_TIME cut to 3 entries. All others use TIME: K gets
        /// 4 entries, NO gets 1 and every other type gets 5.
        /// </summary>
        public string[] TimeOptions
        {
            get
            {
                int maxIndex = this.getFuseTimeIndexMax();
                if (maxIndex == -1)
                {
                    return null;
                }

                string[] timeOptions = null;
                if (this.IsAlphatek())
                {
                    timeOptions = new string[FuseDefinitions.BS_TIME.Length];
                    FuseDefinitions.BS_TIME.CopyTo(timeOptions, 0);
                }
                else
                {
                    timeOptions = new string[FuseDefinitions.TIME.Length];
                    FuseDefinitions.TIME.CopyTo(timeOptions, 0);
                }

                Array.Resize<string>(ref timeOptions, maxIndex + 1);

                return timeOptions;
            }
        }

        /// <summary>
        /// There is no range check; GetFuseLimit, GetFunction and updateDataSource index with this
        /// value directly. "Current" drives the write-back, and "Status" tells bound views to
        /// re-read Status.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return this.currentIndex;
            }
            set
            {
                this.currentIndex = value;
                this.OnPropertyChanged("Current");
                this.OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// For BS88, BS3036 and BS1361 the allowed currents depend on the time, so a current index
        /// above the new maximum is cleared. Example: BS88 at time index 2 with current index 10,
        /// switched to time index 0; the maximum drops from 13 to 7, so CurrentIndex becomes -1 and
        /// its notifications fire before Time's.
        /// </summary>
        public int TimeIndex
        {
            get
            {
                return this.timeIndex;
            }
            set
            {
                this.timeIndex = value;
                if (this.currentIndex > this.getMaxCurrentIndex())
                {
                    this.CurrentIndex = -1;
                }
                this.OnPropertyChanged("Time");
                this.OnPropertyChanged("Status");
           }
        }

        /// <summary>
        /// Raises Status as well, because the BS and ALPHATEK limits scale with this factor.
        /// </summary>
        public double IscZFactor
        {
            get
            {
                return this.iscZFactor;
            }
            set
            {
                this.iscZFactor = value;
                this.OnPropertyChanged("IscZFactor");
                this.OnPropertyChanged("Status");
            }
        }

        public StoredValue XlResult
        {
            get
            {
                return this.xlResult;
            }
            set
            {
                this.xlResult = value;
                this.OnPropertyChanged("XlResult");

            }
        }

        public StoredValue RResult
        {
            get
            {
                return this.rResult;
            }
            set
            {
                this.rResult = value;
                this.OnPropertyChanged("RResult");
            }
        }

        /// <summary>
        /// Also raises Status, since Status compares this value with the fuse limit. Through
        /// updateDataSource the "IscResult" notification maps to the "Isc" limit row.
        /// </summary>
        public StoredValue IscResult
        {
            get
            {
                return this.iscResult;
            }
            set
            {
                this.iscResult = value;
                this.OnPropertyChanged("IscResult");
                this.OnPropertyChanged("Status");
            }
        }

        public StoredValue ZResult
        {
            get
            {
                return this.zResult;
            }
            set
            {
                this.zResult = value;
                this.OnPropertyChanged("ZResult");
            }
        }

        /// <summary>
        /// Recomputed on every read. Gives PASS when StoredValue.CalculateRatio of the measured Isc
        /// and the limit is above 1.0, and FAIL when it is 1.0 or less. Gives NOT_SET when there is
        /// no Isc value or no limit, which happens when an index is unset or the type has no limit
        /// table.
        /// </summary>
        public short Status
        {
            get
            {
                short status;

                StoredValue limit = this.GetFuseLimit();

                if (this.iscResult != null && limit != null)
                {
                    status = (StoredValue.CalculateRatio(this.iscResult, limit) > 1.0) ? (short)GarreBex.InstrumentPlugins.Status.PASS : (short)GarreBex.InstrumentPlugins.Status.FAIL;
                }else
                {
                    status = (short)GarreBex.InstrumentPlugins.Status.NOT_SET;
                }

                return status;
            }
        }

        #endregion

        /// <summary>
        /// Groups the four BS types with the three ALPHATEK types. Members of the group share the
        /// BS_TIME list and a maximum time index of 2, and GetFuseLimit scales their limits by
        /// IscZFactor.
        /// </summary>
        private bool IsAlphatek()
        {
            switch (fuseType)
            {
                case FuseType.BS88:
                case FuseType.BS3036:
                case FuseType.BS1361:
                case FuseType.BS1362:
                case FuseType.B_ALPHATEK:
                case FuseType.C_ALPHATEK:
                case FuseType.D_ALPHATEK:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Highest valid time index: 3 for K, 2 for the IsAlphatek group, 0 for NO and 4 for every
        /// other type.
        /// </summary>
        private int getFuseTimeIndexMax()
        {
            int timeIndexMax = 4;

            if (fuseType == FuseType.K)
            {
                timeIndexMax = 3;
            }
            else if (this.IsAlphatek())
            {
                timeIndexMax = 2;
            }else if (fuseType == FuseType.NO)
            {
                timeIndexMax = 0;
            }

            return timeIndexMax;
        }

        /// <summary>
        /// Highest valid current index per type, one less than the row width GetFuseLimit uses for
        /// that type's table (NV: 23 against a width of 24; B: 9 against 10). BS88, BS3036 and
        /// BS1361 allow extra currents only at time index 2. Types not listed return 0.
        /// </summary>
        private int getMaxCurrentIndex()
        {
            switch (fuseType)
            {
                case FuseType.NO:
                    return 0;
                case FuseType.NV:
                    return 23;
                case FuseType.gG:
                    return 14;
                case FuseType.B:
                    return 9;
                case FuseType.C:
                    return 14;
                case FuseType.K:
                    return 11;
                case FuseType.D:
                    return 11;
                case FuseType.BS88:
                    return (this.timeIndex == 2) ? 13 : 7;
                case FuseType.BS3036:
                    return (this.timeIndex == 2) ? 6 : 4;
                case FuseType.BS1361:
                    return (this.timeIndex == 2) ? 7 : 4;
                case FuseType.BS1362:
                    return 0;
                case FuseType.B_ALPHATEK:
                case FuseType.C_ALPHATEK:
                case FuseType.D_ALPHATEK:
                    return 11;
            }

            return 0;
        }

        /// <summary>
        /// Each type's table is flat, one row per time index, read at width * timeIndex +
        /// currentIndex. For C at time index 1 and current index 3 that is 15 * 1 + 3 = 18. Types
        /// without a case, such as NO, leave the limit null.
        /// </summary>
        public StoredValue GetFuseLimit()
        {
            double? limit = null;

            if (this.TimeIndex == -1 || this.CurrentIndex == -1)
            {
                return null;
            }

            switch (fuseType)
            {
                case FuseType.NV:
                    limit = FuseDefinitions.NV_LIMIT[24 * timeIndex + currentIndex];
                    break;
                case FuseType.gG:
                    limit = FuseDefinitions.gG_LIMIT[15 * timeIndex + currentIndex];
                    break;
                case FuseType.B:
                    limit = FuseDefinitions.B_LIMIT[10 * timeIndex + currentIndex];
                    break;
                case FuseType.C:
                    limit = FuseDefinitions.C_LIMIT[15 * timeIndex + currentIndex];
                    break;
                case FuseType.K:
                    limit = FuseDefinitions.K_LIMIT[12 * timeIndex + currentIndex];
                    break;
                case FuseType.D:
                    limit = FuseDefinitions.D_LIMIT[12 * timeIndex + currentIndex];
                    break;
                case FuseType.BS88:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        // The table value becomes the limit as IscZFactor * 230 / (172.5 / value);
                        // with factor 1.0 and value 1.5 this is 230 / 115 = 2.0. Rows are 8 wide,
                        // so time index 2 with current index 13 reads position 8 * 2 + 13 = 29.
                        double iscLimit = FuseDefinitions.BS88_LIMIT_OHM[8 * timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
                case FuseType.BS3036:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        double iscLimit = FuseDefinitions.BS3036_LIMIT_OHM[5 * timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
                case FuseType.BS1361:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        double iscLimit = FuseDefinitions.BS1361_LIMIT_OHM[5 * timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
                case FuseType.B_ALPHATEK:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        double iscLimit = FuseDefinitions.B_ALPHATEK_LIMIT_OHM[12 * timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
                case FuseType.C_ALPHATEK:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        double iscLimit = FuseDefinitions.C_ALPHATEK_LIMIT_OHM[12 * timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
                case FuseType.D_ALPHATEK:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        double iscLimit = FuseDefinitions.D_ALPHATEK_LIMIT_OHM[12 * timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
                case FuseType.BS1362:
                    {
                        double voltage = 230.0;
                        double iscz = this.IscZFactor;

                        // BS1362 offers a single current option (index 0), so this position is
                        // simply the time index.
                        double iscLimit = FuseDefinitions.BS1362_LIMIT_OHM[timeIndex + currentIndex];
                        limit = iscz * voltage / (172.5 / iscLimit);
                    }
                    break;
            }

            if (!limit.HasValue)
            {
                return null;
            }

            // Narrowed to float for StoredValue and tagged with the ampere unit.
            return new StoredValue((float)limit.Value, limitUnit);
        }

        /// <summary>
        /// Listeners are notified first; the change is then written to the bound tables only while
        /// both indexes are set, so a half-chosen fuse is never stored. A Current or Time change
        /// rewrites all three parameter rows, which also stores a type changed earlier through
        /// FuzeType. Write-back failures are logged, not thrown.
        /// </summary>
        protected override void OnPropertyChanged(string property)
        {
            base.OnPropertyChanged(property);

            if (this.TimeIndex != -1 && this.CurrentIndex != -1)
            {
                try
                {
                    if (property.Equals("Current") || property.Equals("Time"))
                    {
                        this.updateDataSource("FuseType");
                        this.updateDataSource("Current");
                        this.updateDataSource("Time");
                    }
                    else
                    {
                        this.updateDataSource(property);
                    }
                }
                catch (Exception e)
                {
                    this.logger.ErrorException("Function source update failed.", e);
                }
            }
        }

        /// <summary>
        /// A property name is matched first against a parameter row of the same name. Failing that,
        /// the name with "Result" removed is used as a limit name, so "IscResult" updates the "Isc"
        /// row. Names that match neither, such as "Status", change nothing.
        /// </summary>
        private void updateDataSource(string property)
        {
            if (parameters == null || results == null)
            {
                return;
            }

            TestResultsDataSet.FunctionParametersRow functionParam =
                DataTableHelper.Find(parameters, "Name", property) as TestResultsDataSet.FunctionParametersRow;
            if (functionParam != null)
            {
                if (property.Equals("FuseType"))
                {
                    functionParam.Value = fuseType.ToString();
                }
                else if (property.Equals("Current"))
                {
                    functionParam.Value = this.CurrentOptions[this.CurrentIndex];
                }
                else if (property.Equals("Time"))
                {
                    functionParam.Value = this.TimeOptions[this.TimeIndex];
                }
              
                return;
            }

            string limitName = property.Replace("Result", string.Empty);
            
            TestResultsDataSet.TestResultsRow testResult =
                DataTableHelper.Find(results, "LimitName", limitName) as TestResultsDataSet.TestResultsRow;
            if (testResult != null)
            {
                if (limitName.Equals("Z"))
                {
                    testResult.Result = zResult.ToString();
                }
                else if (limitName.Equals("Isc"))
                {
                    // A change to Isc rewrites that row's limit and status. GetFuseLimit can
                    // return null here, for example for fuse type NO.
                    StoredValue limit = this.GetFuseLimit();
                    testResult.Limit = limit != null ? limit.ToString() : null;
                    testResult.Result = iscResult.ToString();
                    testResult.ResultStatus = this.Status;
                }
                else if (limitName.Equals("R"))
                {
                    testResult.Result = rResult.ToString();
                }
                else if (limitName.Equals("Xl"))
                {
                    testResult.Result = xlResult.ToString();
                }
            }
        }


        /// <summary>
        /// Builds one detail per result row, taking parameters from the function of the first row.
        /// The Isc detail is placed at the front and carries the first three parameter rows, by
        /// position, as Parameter1 to Parameter3; the other details follow in row order. With no
        /// rows the method returns without creating a list.
        /// </summary>
        protected override void createTestResultDetailsList()
        {
            if (this.resultRows.Count == 0)
            {
                return;
            }

            this.testResultDetailsList = new TestResultDetailsList();

            TestResultsDataSet.FunctionParametersDataTable parameterTable = this.applianceRow.TestResultCollection.GetParameters(this.resultRows[0].FunctionId);

            foreach (TestResultsDataSet.TestResultsRow resultRow in this.resultRows)
            {
                TestResultDetails details = new TestResultDetails(this);
                details.Caption = resultRow.LimitName;

                if (!resultRow.IsResultIdNull())
                {
                    details.ResultId = resultRow.ResultId;
                }

                if (!resultRow.IsLimitNull())
                {
                    details.Limit = resultRow.Limit;
                }

                if (!resultRow.IsResultNull())
                {
                    details.Result = resultRow.Result;
                }

                if (!resultRow.IsResultStatusNull())
                {
                    details.Status = resultRow.ResultStatus;
                }
                else if (!resultRow.IsFunctionStatusNull())
                {
                    details.Status = resultRow.FunctionStatus;
                }

                if (details.Caption.Equals("Isc"))
                {
                    foreach (TestResultsDataSet.FunctionParametersRow parameterRow in parameterTable)
                    {
                        int index = parameterTable.Rows.IndexOf(parameterRow);
                        if (index == 0)
                        {
                            details.Parameter1 = createNameValue(parameterRow);
                        }
                        else if (index == 1)
                        {
                            details.Parameter2 = createNameValue(parameterRow);
                        }
                        else if (index == 2)
                        {
                            details.Parameter3 = createNameValue(parameterRow);
                        }
                        else
                        {
                            break;
                        }
                    }

                    this.testResultDetailsList.Insert(0, details);
                }
                else
                {
                    this.testResultDetailsList.Add(details);
                }

                details.PropertyChanged += new PropertyChangedEventHandler(details_PropertyChanged);
            }
        }

        /// <summary>
        /// The summary comes only from the first Isc row. Its set columns are copied into a fresh
        /// TestResult and applied through SetValues; without an Isc row nothing is applied.
        /// </summary>
        protected override void setTestResult()
        {
            if (testResult == null)
            {
                testResult = new TestResult();
            }

            TestResult result = new TestResult();
            foreach (TestResultsDataSet.TestResultsRow resultRow in resultRows)
            {
                if (resultRow.LimitName.Equals("Isc"))
                {
                    if (!resultRow.IsResultIdNull())
                    {
                        result.ResultId = resultRow.ResultId;
                    }

                    if (!resultRow.IsFunctionIdNull())
                    {
                        result.FunctionId = resultRow.FunctionId;
                    }

                    if (!resultRow.IsFunctionNameNull())
                    {
                        result.FunctionName = resultRow.FunctionName;
                    }

                    if (!resultRow.IsLimitNameNull())
                    {
                        result.LimitName = resultRow.LimitName;
                    }
                    
                    if (!resultRow.IsLimitNull())
                    {
                        result.Limit = resultRow.Limit;
                    }
                    
                    if (!resultRow.IsResultNull())
                    {
                        result.Result1 = resultRow.Result;
                    }

                    if (!resultRow.IsResultStatusNull())
                    {
                        result.Status = resultRow.ResultStatus;
                    }
                    else if (!resultRow.IsFunctionStatusNull())
                    {
                        result.Status = resultRow.FunctionStatus;
                    }

                    if (!resultRow.IsTestDateNull())
                    {
                        result.TestDate = resultRow.TestDate;
                    }

                    if (!resultRow.IsFunctionCaptionNull())
                    {
                        result.Caption = resultRow.FunctionCaption;
                    }

                    if (!resultRow.IsLimitIdNull())
                    {
                        result.LimitId = resultRow.LimitId;
                    }

                    result.FunctionTypeId = resultRow.FunctionTypeId;
                    result.ApplianceId = resultRow.ApplianceId;
                    result.Function = this;

                    this.TestResult.SetValues(result);
                    break;

                }
            }
        }

        #region IEditableObject Members

        /// <summary>
        /// Snapshots the type, both indexes, the factor and the four result references. Calling it
        /// again while editing overwrites the snapshot.
        /// </summary>
        public void BeginEdit()
        {
            this.originalFuseType = this.fuseType;
            this.originalCurrentIndex = this.currentIndex;
            this.originalTimeIndex = this.timeIndex;
            this.originalIscZFactor = this.iscZFactor;

            this.originalZResult = this.zResult;
            this.originalIscResult = this.iscResult;
            this.originalRResult = this.rResult;
            this.originalXlResult = this.xlResult;
            

            this.editing = true;
        }

        /// <summary>
        /// Restores the snapshot by assigning fields directly, so no PropertyChanged is raised and
        /// nothing is written back. Rows already updated by setters during the edit keep the edited
        /// values.
        /// </summary>
        public void CancelEdit()
        {
            if (!this.editing)
            {
                return;
            }

            this.fuseType = this.originalFuseType;
            this.currentIndex = this.originalCurrentIndex;
            this.timeIndex = this.originalTimeIndex;
            this.iscZFactor = this.originalIscZFactor;

            this.zResult = this.originalZResult;
            this.iscResult = this.originalIscResult;
            this.rResult = this.originalRResult;
            this.xlResult = this.originalXlResult;

            this.editing = false;
        }

        /// <summary>
        /// Keeps the current values and only ends the editing state; only CancelEdit reads the
        /// snapshot.
        /// </summary>
        public void EndEdit()
        {
            this.editing = false;
        }

        #endregion
    }
}
