namespace GarreBex.UndoRedo
{
	/// <summary>
	/// A user action that can be undone and done again; kept by the UndoCommandManager.
	/// </summary>
	public abstract class UndoCommand : IUndoable
	{
		public abstract void Undo();

		public abstract void Redo();

		/// <summary>
		/// Whether the command may stay in the history (e.g. false for an edit that changed
		/// nothing).
		/// </summary>
		public virtual bool IsValid()
		{
			return true;
		}

		/// <summary>The name of the action, for an Undo/Redo menu text: the class name without "Command".</summary>
		public virtual string GetUndoRedoText()
		{
			string name = GetType().Name;
			return name.EndsWith("Command") ? name.Substring(0, name.Length - "Command".Length) : name;
		}
	}
}
