/*
 * Drives a multi-page report dialog built from ordered steps, each of which has its own pages. The
 * list tracks one current step. Forward and back navigation first let that step move within its
 * own pages, and only cross to a neighbouring step when it cannot, disabling the page being left.
 * The first step added becomes current, so at least one step must be added before any navigation
 * call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;

namespace GarreBex.Reports
{
    public class ReportDialogSteps : List<IReportDialogStep>
    {
        private IReportDialogStep currentStep;

        /// <summary>
        /// This hides List.Add, so it only runs when called through a ReportDialogSteps reference.
        /// The first step added is shown at once, and later steps wait until navigation reaches
        /// them.
        /// </summary>
        public new void Add(IReportDialogStep step)
        {
            base.Add(step);
            if (Count == 1)
            {
                currentStep = this[0];
                currentStep.ShowFirstPage();
            }
        }

        public new void Remove(IReportDialogStep step)
        {
            if (this.Contains(step))
                base.Remove(step);
        }

        /// <summary>
        /// Out-of-range indexes such as -1 or Count give null instead of throwing.
        /// </summary>
        public new IReportDialogStep this[int index]
        {
            get
            {
                if (index < Count && index >= 0)
                    return base[index];
                else
                    return null;
            }
        }

        public bool ShowNextPage()
        {
            if (currentStep.ShowNextPage())
                return true;

            // If the current step has been removed from the list, currentIndex is -1, so this
            // moves to the step at index 0.
            if (currentIndex + 1 < Count)
            {
                currentStep.Page.Enabled = false;
                currentStep = this[currentIndex + 1];
                currentStep.ShowFirstPage();
                return true;
            }

            return false;
        }

        public bool ShowPreviousPage()
        {
            if (currentStep.ShowPreviousPage())
                return true;

            if (currentIndex > 0)
            {
                currentStep.Page.Enabled = false;
                currentStep = this[currentIndex - 1];
                // Going back enters the previous step at its last page, mirroring how moving
                // forward enters a step at its first page.
                currentStep.ShowLastPage();
                return true;
            }

            return false;
        }

        public void ShowFirstPage()
        {
            currentStep = this[0];
            currentStep.ShowFirstPage();
        }

        public void ShowLastPage()
        {
            currentStep = this[Count - 1];
            currentStep.ShowLastPage();
        }

        public bool IsFirstPage()
        {
            return currentStep == this[0] && currentStep.IsFirstPage();
        }

        public bool IsLastPage()
        {
            return currentStep == this[Count - 1] && currentStep.IsLastPage();
        }

        public int CurrentPageIndex { get { return IndexOf(currentStep); } }
        /// <summary>
        /// Sums the page counts of every step, so steps with 2 and 3 pages give 5.
        /// CurrentPageIndex, by contrast, is the current step's position in the list.
        /// </summary>
        public int PageCount
        {
            get
            {
                int res = 0;
                foreach (IReportDialogStep step in this)
                    res += step.PageCount;
                return res;
            }
        }

        private int currentIndex { get { return IndexOf(currentStep); } }
    }
}
