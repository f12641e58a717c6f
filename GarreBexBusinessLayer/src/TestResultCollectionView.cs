/*
 * Builds a bindable list that merges one appliance's test results with those of compared
 * appliances, grouping the entries by function type. Each entry's trend is computed against the
 * entry right after it. When a result's Result1 or Status changes, the view recomputes that
 * result's trend and the trend of the entry before it. The view subscribes to the PropertyChanged
 * event of every result it holds, and Detach undoes those subscriptions.
 */
using System;
using System.ComponentModel;
using GarreBex.BusinessLayer.Tests.GeneralTest;
using GarreBex.BusinessLayer.ResultStatusRules;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// This class is a binding list which holds a test result and the tests results of 
    /// the appliances compared with.
    /// The tests are sorted according to the test date.
    /// </summary>
    public class TestResultCollectionView : BindingList<TestResult>
    {
        private BrowserDataSet.AppliancesRow initialAppliance;
        private ApplianceRowCollection comparedAppliances;

        private TestResultCollectionView()
            : base()
        {
        }

        public TestResultCollectionView(BrowserDataSet.AppliancesRow initialAppliance, ApplianceRowCollection comparedAppliances)
            : base()
        {
            if (comparedAppliances != null)
            {
                // Orders the compared appliances newest test date first, and breaks ties by the
                // higher ApplianceId first. For example, two appliances with the same date and ids
                // 3 and 5 come 5, then 3.
                comparedAppliances.Sort(
                    delegate(BrowserDataSet.AppliancesRow app1, BrowserDataSet.AppliancesRow app2)
                    {
                        if (app1.TestDate == app2.TestDate)
                        {
                            return app2.ApplianceId.CompareTo(app1.ApplianceId);
                        }
                        return app2.TestDate.CompareTo(app1.TestDate);
                    }
                );
            }

            this.comparedAppliances = comparedAppliances;
            this.initialAppliance = initialAppliance;

            // The initial appliance's results are appended in their own order and form the base
            // sequence. Compared results are then slotted into it, appliance by appliance, in the
            // sorted order.
            foreach (TestResult result in initialAppliance.TestResultCollection)
            {
                Add(result);
                result.PropertyChanged += new PropertyChangedEventHandler(result_PropertyChanged);
            }
            if (comparedAppliances == null || comparedAppliances.Count == 0)
            {
                return;
            }
            foreach (BrowserDataSet.AppliancesRow appliance in comparedAppliances)
            {
                foreach (TestResult result in appliance.TestResultCollection)
                {
                    InsertResult(result);
                    result.PropertyChanged += new PropertyChangedEventHandler(result_PropertyChanged);
                }
            }
        }

        public BrowserDataSet.AppliancesRow InitialAppliance
        {
            get { return this.initialAppliance; }
        }

        public ApplianceRowCollection ComparedAppliances
        {
            get { return this.comparedAppliances; }
        }

        void result_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (comparedAppliances != null)
            {
                // Only the measured value and the status feed into comparisons, so changes to
                // other properties are ignored.
                if (e.PropertyName.Equals("Result1") || e.PropertyName.Equals("Status"))
                {            
                    RecalculateTrend(sender as TestResult);
                }
            }
        }
        
        private void RecalculateTrend(TestResult testResult)
        {
            if (comparedAppliances == null || comparedAppliances.Count == 0)
            {
                return;
            }
            // The last entry has no successor to compare with.
            if (IndexOf(testResult) + 1 >= Count)
            {
                return;
            }
            TestResult next = this[IndexOf(testResult) + 1];

            if (testResult.FunctionTypeId == next.FunctionTypeId)
                testResult.Function.FindTrend(next.Function);

            // An entry at index 0 has no predecessor whose trend depends on it.
            if (IndexOf(testResult) < 1)
            {
                return;
            }

            // Here next becomes the changed result itself and testResult becomes the entry before
            // it, so the predecessor's trend is recomputed against the changed value.
            next = this[IndexOf(testResult)];

            testResult = this[IndexOf(testResult) - 1];

            if (testResult.FunctionTypeId == next.FunctionTypeId)
                testResult.Function.FindTrend(next.Function);

        }

        private void InsertResult(TestResult testResult)
        {
          try
          {
            // Finds the first i where this[i] has the new result's function type and this[i + 1]
            // does not, which is the end of that type's first run. For types [A, A, B], inserting
            // an A gives i = 1 and an insert at index 2, and this[1] then computes its trend
            // against the new result.
            for (int i = 0; i < Count; i++)
            {
                bool sameFunction = (this[i].FunctionTypeId == testResult.FunctionTypeId);
                bool nextSameFunction = i + 1 < Count && (this[i + 1].FunctionTypeId == testResult.FunctionTypeId);

                if (sameFunction && !nextSameFunction)
                {
                    // The new entry has nothing after it yet, so its trend starts as None. A later
                    // insert behind it sets the trend.
                    testResult.Trend = ResultComparison.None;                    
                    this[i].Function.FindTrend(testResult.Function);
                    Insert(i + 1, testResult);
                    return;
                }
            }
            // When no entry has this function type yet, a placeholder made from the result is
            // appended ahead of the result itself.
            Add(TestResult.CreatePlaceholder(testResult));
            Add(testResult);
           }
          catch
          {
          }                              
        }

        /// <summary>
        /// Stops following the results' changes. The results live on in the cached collections,
        /// so a view that is replaced must be detached, or it keeps recalculating trends.
        /// </summary>
        public void Detach()
        {
            // Removing a freshly created delegate works because delegates with the same target and
            // method compare equal.
            foreach (TestResult result in this)
            {
                result.PropertyChanged -= new PropertyChangedEventHandler(result_PropertyChanged);
            }
        }


    }
}
