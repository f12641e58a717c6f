namespace GarreBex.UndoRedo
{
	/// <summary>
	/// Interface defining undo & redo methods
	/// </summary>
	public interface IUndoable
	{
		/// <summary>
		/// Undo and Redo reverse each other, so each should restore the state that the other
		/// changed.
		/// </summary>
		void Undo();
		void Redo();
	}
}
