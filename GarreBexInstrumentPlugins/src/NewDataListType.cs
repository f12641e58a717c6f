namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Data list kinds of the text (DorbeRia) instrument family. Their commands end with CR and
    /// their replies with "SER\r". Prototype commands: appliances count "MAN\r", read item i
    /// "MAP&lt;i&gt;\r", send "MAW"; auto-test codes send "MSW"; the plug-ins set the rest.
    /// </summary>
    public class NewDataListType : DataListType
    {
        public static readonly new NewDataListType Appliances = createText("Appliances", false, "MAN\r", "MAP", "MAW");
        public static readonly new NewDataListType AutoTestCodes = createText("AutoTestCodes", true, null, null, "MSW");
        public static readonly NewDataListType CheckBoxes = createText("CheckBoxes", false, null, null, null);

        private NewDataListType(string name, bool hasValue)
            : base(name, hasValue)
        {
        }

        public NewDataListType(DataListType prototype)
            : base(prototype)
        {
        }

        private static NewDataListType createText(string name, bool hasValue, string count, string read, string send)
        {
            NewDataListType type = new NewDataListType(name, hasValue);
            if (count != null)
                type.ReadDataListCountCmd = new RequestCommand(count, new ResponseReceiver("SER\r"));
            if (read != null)
                type.ReadDataListItemCmd = new RequestCommand(read, new ResponseReceiver("SER\r"));
            if (send != null)
                type.SendDataListItemCmd = new RequestCommand(send, new ResponseReceiver("SER\r"));
            return type;
        }
    }
}
