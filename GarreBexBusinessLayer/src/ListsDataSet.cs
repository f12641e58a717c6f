using System.Data;
using GarreBex.BusinessLayer.BrowserDataSetTableAdapters;
using GarreBex.BusinessLayer.DataLayerControl;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The lists the general-data editors show, read from the database: users, customers,
    /// validators and all business subjects. The browser's own tables of the same name are the
    /// ones that are edited and saved.
    /// </summary>
    public static class ListsDataSet
    {
        public static BrowserDataSet.UsersDataTable GetUsers()
        {
            BrowserDataSet.UsersDataTable table = new BrowserDataSet.UsersDataTable();
            DataAccess.Fill(table, UsersTA.Adapter.SelectText(null) + " ORDER BY UserName");
            return table;
        }

        public static BrowserDataSet.CustomersDataTable GetCustomers()
        {
            return subjects(new BrowserDataSet.CustomersDataTable(), "NameType <> @NameType");
        }

        public static BrowserDataSet.ValidatorsDataTable GetValidators()
        {
            return subjects(new BrowserDataSet.ValidatorsDataTable(), "NameType = @NameType");
        }

        /// <summary>
        /// Customers and validators in one table.
        /// </summary>
        public static BrowserDataSet.CustomersDataTable GetBusinessSubjects()
        {
            BrowserDataSet.CustomersDataTable table = subjects(new BrowserDataSet.CustomersDataTable(), null);
            table.TableName = "BusinessSubjects";
            return table;
        }

        private static T subjects<T>(T table, string where) where T : DataTable
        {
            DataAccess.Fill(table, BusinessSubjectsTA.Adapter.SelectText(where) + " ORDER BY Name",
                "@NameType", BusinessSubjectsTA.ValidatorNameType);
            return table;
        }
    }
}
