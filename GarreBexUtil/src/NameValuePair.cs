using System.ComponentModel;

namespace GarreBex.Util
{
    /// <summary>
    /// A named value shown to the user: Name is the displayed (translated) caption, OriginalName the
    /// name the value is stored under, Value the value text. Bound lists see every change.
    /// </summary>
    public class NameValuePair : INotifyPropertyChanged
    {
        private string name;
        private string originalName;
        private string value;

        public event PropertyChangedEventHandler PropertyChanged;

        public NameValuePair(string name, string originalName, string value)
        {
            this.name = name;
            this.originalName = originalName;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public string OriginalName
        {
            get { return originalName; }
            set { originalName = value; OnPropertyChanged("OriginalName"); }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; OnPropertyChanged("Value"); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return value;
        }
    }
}
