namespace GarreBex.Util
{
    /// <summary>Handles MCollection.ListChanged.</summary>
    public delegate void MCollectionEventHandler(object sender, MCollectionEventArgs e);
}
