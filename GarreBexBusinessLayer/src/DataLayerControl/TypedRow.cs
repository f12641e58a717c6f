using System.Data;

namespace GarreBex.BusinessLayer.DataLayerControl
{
    /// <summary>
    /// Base of the hand-written typed rows: reading a value type from a null column throws
    /// StrongTypingException (ask Is...Null first), a null text reads as null.
    /// </summary>
    public abstract class TypedRow : DataRow
    {
        protected TypedRow(DataRowBuilder builder) : base(builder)
        {
        }

        protected T Get<T>(string column)
        {
            object value = this[column];
            if (value == System.DBNull.Value)
            {
                if (default(T) == null)
                {
                    return default(T);
                }
                throw new StrongTypingException(string.Format("The value for column '{0}' in table '{1}' is DBNull.", column, Table.TableName), null);
            }
            return (T)value;
        }

        protected void Set(string column, object value)
        {
            this[column] = value ?? System.DBNull.Value;
        }
    }
}
