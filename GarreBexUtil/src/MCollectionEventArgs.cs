using System;

namespace GarreBex.Util
{
    /// <summary>Arguments of MCollection.ListChanged: the sender is the collection that changed.</summary>
    public class MCollectionEventArgs : EventArgs
    {
    }
}
