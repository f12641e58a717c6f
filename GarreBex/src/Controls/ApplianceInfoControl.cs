/*
 * Shows the selected appliance and its project in two side-by-side property grids. grid1 holds the
 * project and basic appliance categories; grid2 holds the additional category plus any extra
 * properties the appliance carries. Each binding-source setter calls initData, which builds a
 * category only once every source it reads is set, so the sources may be assigned in any order.
 * Edits in either grid are committed to the current appliance row. ShowApplianceData works out
 * which items the current appliance supports, enables or disables them and rebinds its extra
 * properties. Both grids share one context menu whose clear item empties the property under the
 * cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using GarreBex.Main;
using GarreBex.Util;
using GarreBex.Main.Properties;
using System.Collections.Specialized;
using GarreBex.InstrumentPlugins;
using GarreBex.PropertyGridEx;

namespace GarreBex.Controls
{
    public partial class ApplianceInfoControl : UserControl
    {
        private BindingSource appliancePropertiesBindingSource = new BindingSource();
        /// <summary>
        /// Gap in pixels left between the two grids when the resize handler splits the control's
        /// width.
        /// </summary>
        private int gridDistance = 5;
        private BindingSource appliancesBindingSource;
        private BindingSource projectsBindingSource;
        private BindingSource customersBindingSource;
        private BindingSource validatorsBindingSource;
        private BindingSource activitiesBindingSource;
        private BindingSource usersBindingSource;
        private BindingSource repairCodesBindingSource;
        /// <summary>
        /// Items carry this exact string as their category, and the leading tab makes it differ
        /// from Res.ProjectInfo. setEnabledProperties and ShowProjectData must therefore compare
        /// and toggle with this field.
        /// </summary>
        private string projectInfoCategory = "\t" + Res.ProjectInfo;
        private string applianceInfoBasicCategory = Res.ApplianceInfoBasic;
        private string applianceInfoAdditionalCategory = Res.ApplianceInfoAdditional;
        /// <summary>
        /// Each flag turns true once its category's items have been added and then stays true, so
        /// later setter calls never add the same items twice.
        /// </summary>
        private bool isApplianceInfoBasicInitilized = false;
        private bool isApplianceInfoAdditionalInitilized = false;
        private bool isProjectInfoInitialized = false;

        /// <summary>
        /// Starts true to match the grid as built; ShowProjectData compares against it to skip a
        /// toggle that would change nothing.
        /// </summary>
        private bool projectDataVisible = true;

        public ApplianceInfoControl()
        {
            InitializeComponent();

            grid1.ShowCustomProperties = true;
            grid2.ShowCustomProperties = true;

            // Both grids start empty; items are added only by the init methods and by
            // setEnabledProperties.
            grid1.Items.Clear();
            grid2.Items.Clear();

            // OnResize raises Resize, so the handler sizes both grids once at construction instead
            // of waiting for the first real resize.
            OnResize(EventArgs.Empty);
        }

        public override void Refresh()
        {
            // Any exception here is swallowed, and the refresh calls after the failing one are
            // skipped.
            try
            {
                grid1.Refresh();
                grid2.Refresh();
                base.Refresh();
            }
            catch { }
        }

        /// <summary>
        /// Besides showing or hiding the appliance categories, this also works out again which
        /// items the current appliance supports.
        /// </summary>
        public void ShowApplianceData(bool show)
        {
            setEnabledProperties(show);
        }

        /// <summary>
        /// Touches only grid1's project category; the appliance categories are handled by
        /// ShowApplianceData.
        /// </summary>
        public void ShowProjectData(bool show)
        {
            if (projectDataVisible == show)
            {
                return;
            }

            grid1.Items.SetCategoryVisibility(projectInfoCategory, show);
            projectDataVisible = show;
            grid1.Refresh();
        }

        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource AppliancesBindingSource
        {
            get
            {
                return appliancesBindingSource;
            }
            set
            {
                appliancesBindingSource = value;
                // Setting any data source retries every category not yet built. A category whose
                // sources are still null stays empty until a later setter supplies the missing
                // one.
                initData();
            }
        }

        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource UsersBindingSource
        {
            get
            {
                return usersBindingSource;
            }
            set
            {
                usersBindingSource = value;
                initData();
            }
        }

        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource ActivitiesBindingSource
        {
            get
            {
                return activitiesBindingSource;
            }
            set
            {
                activitiesBindingSource = value;
                initData();
            }
        }

        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource ValidatorsBindingSource
        {
            get
            {
                return validatorsBindingSource;
            }
            set
            {
                validatorsBindingSource = value;
                initData();
            }
        }

        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource CustomersBindingSource
        {
            get
            {
                return customersBindingSource;
            }
            set
            {
                customersBindingSource = value;
                initData();
            }
        }
        
        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource ProjectsBindingSource
        {
            get
            {
                return projectsBindingSource;
            }
            set
            {
                projectsBindingSource = value;
                initData();
            }
        }

        [System.ComponentModel.CategoryAttribute("Data Sources")]
        public BindingSource RepairCodesBindingSource
        {
            get
            {
                return repairCodesBindingSource;
            }
            set
            {
                repairCodesBindingSource = value;
                initData();
            }
        }

        /// <summary>
        /// Builds a new two-entry dictionary on each read, mapping the keys "0" and "1" to the text
        /// PluginHelper returns for those values.
        /// </summary>
        public Dictionary<string, string> Status3PhBindingSource
        {
            get
            {
                Dictionary<string, string> list = new Dictionary<string, string>(); 

                list.Add("0", PluginHelper.Get3PhaseAdapterUsingString(0));
                list.Add("1", PluginHelper.Get3PhaseAdapterUsingString(1));
                
                return list; 
            }
        }
       


        public BusinessLayer.BrowserDataSet.AppliancesRow currentAppliance
        {
            get
            {
                // Returns null while binding is suspended or nothing is selected. Otherwise the
                // row comes from the current DataRowView, and the as cast yields null if it is not
                // an appliances row.
                if (appliancesBindingSource.IsBindingSuspended || appliancesBindingSource.Current == null)
                {
                    return null;
                }

                return ((DataRowView)appliancesBindingSource.Current).Row as BusinessLayer.BrowserDataSet.AppliancesRow;
            }
        }

        private void initData()
        {
            // Each result is stored, so a category that succeeded is never rebuilt and one that
            // failed is retried on the next setter call.
            isProjectInfoInitialized = initProjectInfo();
            isApplianceInfoBasicInitilized = initApplianceInfoBasic();
            isApplianceInfoAdditionalInitilized = initApplianceInfoAdditional();
        }

        private bool initApplianceInfoAdditional()
        {
            if (isApplianceInfoAdditionalInitilized) return true;

            // Needs the appliances source for the values, and the users, activities and repair
            // code sources for the three lookup lists below.
            if (appliancesBindingSource == null || activitiesBindingSource == null || 
                usersBindingSource == null || repairCodesBindingSource == null)
            {
                return false;
            }

            // The first argument is the item name that setEnabledProperties matches against the
            // appliance's supported names, so it must agree with those names, not with the bound
            // column.
            addApplianceInfoAdditionalItem("UserName", Res.User, appliancesBindingSource, "UserId", usersBindingSource, "UserName", "UserId", false);
            addApplianceInfoAdditionalItem("Activity", Res.Activity, appliancesBindingSource, "ActivityId", activitiesBindingSource, "Name", "ActivityId", false);
            addApplianceInfoAdditionalItem("Comment", Res.Comment, appliancesBindingSource, "Comment", null, null, null, false);
            addApplianceInfoAdditionalItem("Location", Res.Location, appliancesBindingSource, "Location", null, null, null, false);
            addApplianceInfoAdditionalItem("RepairCode", Res.RepairCode, appliancesBindingSource, "RepairCodeId", repairCodesBindingSource, "RepairCode", "RepairCodeId", false);
            addApplianceInfoAdditionalItem("RetestDate", Res.RetestDate, appliancesBindingSource, "RetestDate", null, null, null, false);
            addApplianceInfoAdditionalItem("Site", Res.Site, appliancesBindingSource, "Site", null, null, null, false);
            grid2.Refresh();

            return true;
        }

        private bool initApplianceInfoBasic()
        {
            if (isApplianceInfoBasicInitilized) return true;

            if (appliancesBindingSource == null)
            {
                return false;
            }

            // Item names can differ from the bound columns: for example, ApplianceId shows the
            // ApplianceTag column. The name is what setEnabledProperties looks up.
            addApplianceInfoBasicItem("ApplianceId", Res.ApplianceId, appliancesBindingSource, "ApplianceTag", null, null, null, false);
            addApplianceInfoBasicItem("ApplianceName", Res.ApplianceName, appliancesBindingSource, "ApplianceName", null, null, null, false);
            addApplianceInfoBasicItem("Appliance2Id", Res.Appliance2Id, appliancesBindingSource, "Appliance2Tag", null, null, null, false);
            addApplianceInfoBasicItem("Appliance2Name", Res.Appliance2Name, appliancesBindingSource, "Appliance2Name", null, null, null, false);
            grid1.Refresh();

            return true;
        }

        private bool initProjectInfo()
        {
            if (isProjectInfoInitialized) return true;

            // Project items read from the projects source, with customers and validators as lookup
            // lists; appliancesBindingSource must also be set before this category is built.
            if (appliancesBindingSource == null || projectsBindingSource == null ||
                customersBindingSource == null || validatorsBindingSource == null)
            {
                return false;
            }

            // Only the project name is read-only. Customer and validator are picked from lookup
            // lists keyed by SubjectId and stored in CustomerId and ValidatorId.
            addProjectInfoItem("Project", Res.ProjectName, projectsBindingSource, "Name", null, null, null, true);
            addProjectInfoItem("Customer", Res.Customer, projectsBindingSource, "CustomerId", customersBindingSource, "Name", "SubjectId", false);
            addProjectInfoItem("Validator", Res.Validator, projectsBindingSource, "ValidatorId", validatorsBindingSource, "Name", "SubjectId", false);
            grid1.Refresh();

            return true;
        }

        #region AddItems

        /// <summary>
        /// Each wrapper fixes the grid and category: grid2 for additional appliance items, grid1
        /// for basic and project items.
        /// </summary>
        private void addApplianceInfoAdditionalItem(string name, string displayName, BindingSource dataReference, string dataMember,
            BindingSource dataSource, string displayMember, string valueMember, bool isReadOnly)
        {
            addItem(grid2, name, displayName, applianceInfoAdditionalCategory, dataReference, dataMember, dataSource,
                displayMember, valueMember, isReadOnly);
        }

        private void addApplianceInfoBasicItem(string name, string displayName, BindingSource dataReference, string dataMember,
            BindingSource dataSource, string displayMember, string valueMember, bool isReadOnly)
        {
            addItem(grid1, name, displayName, applianceInfoBasicCategory, dataReference, dataMember, dataSource,
                displayMember, valueMember, isReadOnly);
        }

        private void addProjectInfoItem(string name, string displayName, BindingSource dataReference, string dataMember,
            BindingSource dataSource, string displayMember, string valueMember, bool isReadOnly)
        {
            addItem(grid1, name, displayName, projectInfoCategory, dataReference, dataMember, dataSource, displayMember,
                valueMember, isReadOnly);
        }

        /// <summary>
        /// Same as the overload above, but also passes a filter that is applied to the lookup
        /// source.
        /// </summary>
        private void addProjectInfoItem(string name, string displayName, BindingSource dataReference, string dataMember,
            BindingSource dataSource, string displayMember, string valueMember, bool isReadOnly, string filter)
        {
            addItem(grid1, name, displayName, projectInfoCategory, dataReference, dataMember, dataSource, displayMember,
                valueMember, isReadOnly, filter);
        }

        private void addItem(PropertyGridEx.PropertyGridEx propertyGrid, string name, string displayName,
            string categoryName, BindingSource dataReference, string dataMember, BindingSource dataSource,
            string displayMember, string valueMember, bool isReadOnly)
        {
            propertyGrid.Items.Add(name, displayName, categoryName, dataReference, dataMember);
            // Every setting after Add addresses the new item as Items[-1], so nothing may be added
            // to the grid between these lines.
            propertyGrid.Items[-1].IsReadOnly = isReadOnly;

            // With a lookup source, the item lists that source's rows, shows the displayMember
            // column and writes the valueMember column into dataMember. Without one, the item
            // holds the dataMember value directly.
            if (dataSource != null)
            {
                propertyGrid.Items[-1].DataSource = dataSource;
                propertyGrid.Items[-1].DisplayMember = displayMember;
                propertyGrid.Items[-1].ValueMember = valueMember;
            }
        }

        private void addItem(PropertyGridEx.PropertyGridEx propertyGrid, string name, string displayName,
            string categoryName, BindingSource dataReference, string dataMember, BindingSource dataSource,
            string displayMember, string valueMember, bool isReadOnly, string filter)
        {
            propertyGrid.Items.Add(name, displayName, categoryName, dataReference, dataMember);
            propertyGrid.Items[-1].IsReadOnly = isReadOnly;

            if (dataSource != null)
            {
                // BindingSource.Filter acts on the lookup source itself, so every other user of
                // that same source sees the filtered rows too.
                dataSource.Filter = filter;
                propertyGrid.Items[-1].DataSource = dataSource;
                propertyGrid.Items[-1].DisplayMember = displayMember;
                propertyGrid.Items[-1].ValueMember = valueMember;
            }
        }
        #endregion

        private void ApplianceInfoControl_Resize(object sender, EventArgs e)
        {
            // Integer division: a width of 405 gives 200 per grid and a width of 404 gives 199,
            // leaving at least the 5-pixel gap. Grid positions come from the designer resources
            // and are not changed here.
            int width = (Width - gridDistance) / 2;

            grid1.Width = width;
            grid2.Width = width;
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both grids share this menu, so the target grid is found from the cursor position at
            // click time; a click away from either grid does nothing.
            PropertyGrid grid = GetChildAtPoint(PointToClient(Cursor.Position)) as PropertyGrid;

            if (grid == null)
            {
                return;
            }

            // Only a selected item backed by a CustomPropertyDescriptor is cleared; category rows
            // and other items stop at these null checks.
            GridItem focusedItem = grid.SelectedGridItem;
            if (focusedItem == null)
            {
                return;
            }

            CustomProperty.CustomPropertyDescriptor descriptor = focusedItem.PropertyDescriptor as CustomProperty.CustomPropertyDescriptor;
            if (descriptor == null)
            {
                return;
            }

            CustomProperty property = descriptor.CustomProperty as CustomProperty;
            if (property != null)
            {
                property.Value = null;
            }
        }

        private void grid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // EndEdit commits the row's pending edit, so a change made in either grid is applied
            // to the appliance row; nothing happens when no appliance is current.
            BusinessLayer.BrowserDataSet.AppliancesRow appliance = currentAppliance;
            if (appliance != null)
            {
                appliance.EndEdit();
            }
        }

        private void setEnabledProperties(bool show)
        {
            if (currentAppliance != null)
            {
                // SupportedApplianceProperties holds item names; any item whose name is missing
                // from it is disabled.
                StringCollection list = currentAppliance.SupportedApplianceProperties;

                if (list == null)
                {
                    // An appliance without instrument supports none of the items; the category
                    // visibility and refresh below still run, so the grids show this appliance.
                    list = new StringCollection();
                }

                bool isAvailable;
                short count = 0;

                // Project items are left as they are; only grid1's basic appliance items are
                // enabled or disabled.
                foreach (CustomProperty item in grid1.Items)
                {
                    if (!item.Category.Equals(this.projectInfoCategory))
                    {
                        isAvailable = list.Contains(item.Name);
                        grid1.Items[item.Name].Enabled = isAvailable;

                        if (isAvailable) count++;
                    }
                }

                // From here the tally is for grid2 only. grid2 is hidden when none of its items
                // are supported and the appliance has no extra properties.
                count = 0;

                foreach (CustomProperty item in grid2.Items)
                {
                    // Every grid2 item is checked, including extra-property items added by earlier
                    // calls of this method.
                    isAvailable = list.Contains(item.Name);
                    grid2.Items[item.Name].Enabled = isAvailable;

                    if (isAvailable) count++;
                }

                NameValuePair nameValuePair;
                Object value;
                // Each extra appliance property is shown in grid2. An existing item with the same
                // name is rebound to the new pair. Otherwise a new item with a translated label is
                // added under the additional category, bound to the pair's Value member.
                for (int i = 0; i < currentAppliance.ApplianceProperties.Count; i++)
                {
                    nameValuePair = currentAppliance.ApplianceProperties[i];
                    // Add takes its source by ref as an object, so the pair is held in an object
                    // variable first.
                    value = nameValuePair;

                    if (grid2.Items[nameValuePair.Name] != null)
                    {
                        grid2.Items[nameValuePair.Name].DataSource = value;
                    }
                    else
                    {
                        grid2.Items.Add(nameValuePair.Name, Common.Translate(nameValuePair.Name), applianceInfoAdditionalCategory, ref value, "Value");
                    }
                }

                try
                {
                    // Example: with no supported grid2 items (count 0) and no extra properties,
                    // the grid is hidden. A single supported item or a single extra property keeps
                    // it visible. Exceptions from setting Visible are swallowed.
                    grid2.Visible = count != 0 || currentAppliance.ApplianceProperties.Count != 0;
                }
                catch { }
            }

            // These run even with no current appliance, so hiding or showing the appliance
            // categories does not depend on a row being selected.
            grid1.Items.SetCategoryVisibility(applianceInfoBasicCategory, show);
            grid2.Items.SetCategoryVisibility(applianceInfoAdditionalCategory, show);

            // This is the Refresh override above, which refreshes both grids and swallows any
            // exception.
            this.Refresh();
        }
    }

}
