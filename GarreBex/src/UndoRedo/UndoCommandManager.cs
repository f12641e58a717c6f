/*
 * Keeps an undo history of at most MaxUndoLevel commands plus a redo stack. Add appends a command,
 * drops the oldest at the limit and empties the redo stack. Undo reverses the newest command and
 * moves it to the redo stack, and Redo reapplies it and moves it back. CanUndo first prunes
 * commands whose IsValid is false, so Undo and GetNextUndoCommand only see commands that passed
 * that check.
 */
using System;
using System.Collections.Generic;

namespace GarreBex.UndoRedo
{
    public class UndoCommandManager
    {
        private int maxLevel = 20;

        private List<UndoCommand> undoList = new List<UndoCommand>();
        private Stack<UndoCommand> redoStack = new Stack<UndoCommand>();

        public int MaxUndoLevel
        {
            get
            {
                return maxLevel;
            }
            set
            {
                // Changing the limit discards both histories rather than trimming them; setting
                // the same value keeps them.
                if (value != maxLevel)
                {
                    ClearUndoRedo();
                    maxLevel = value;
                }
            }
        }
        
        public void Add(UndoCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("Command not provided.");
            }
            // E.g. with the default limit of 20 and 20 stored commands, the command at index 0 is
            // removed, so the count stays at 20.
            if (undoList.Count == maxLevel)
            {
                undoList.RemoveAt(0);
            }
            undoList.Add(command);
            // A new action invalidates the redo path, so the redo history is cleared.
            clearRedo();
        }

        public void ClearUndoRedo()
        {
            clearUndo();
            clearRedo();
        }

        public bool CanUndo()
        {
            ValidateCommands();
            return undoList.Count > 0;
        }

        public bool CanRedo()
        {
            return redoStack.Count > 0;
        }

        public void Undo()
        {
            if (!CanUndo())
            {
                return;
            }
            
            UndoCommand command = undoList[undoList.Count - 1];
            // The command moves only after its Undo returns; if Undo throws, the command stays in
            // the undo list.
            command.Undo();

            undoList.Remove(command);
            redoStack.Push(command);
        }

        public void Redo()
        {
            if (!CanRedo())
            {
                return;
            }
                        
            UndoCommand command = redoStack.Pop();
            // Redo entries are not checked with IsValid before they are reapplied.
            command.Redo();

            undoList.Add(command);
        }

        public string GetUndoText()
        {
            UndoCommand command = GetNextUndoCommand();
            if (command == null)
            {
                return String.Empty;
            }
            return command.GetUndoRedoText();
        }

        public string GetRedoText()
        {
            UndoCommand command = GetNextRedoCommand();
            if (command == null)
            {
                return String.Empty;
            }
            return command.GetUndoRedoText();
        }

        public UndoCommand GetNextUndoCommand()
        {
            if (!CanUndo())
            {
                return null;
            }
            return undoList[undoList.Count - 1];

        }

        public UndoCommand GetNextRedoCommand()
        {
            if (!CanRedo())
            {
                return null;
            }
            
            return redoStack.Peek();
        }

        public void ValidateCommands()
        {
            for (int i = 0; i < undoList.Count; i++)
            {
                UndoCommand command = undoList[i];
                if (!command.IsValid())
                {
                    undoList.Remove(command);
                    // Stepping back keeps the element that shifted into slot i from being skipped.
                    i--;
                }
            }
        }

        private void clearUndo()
        {
            undoList.Clear();
        }

        private void clearRedo()
        {
            redoStack.Clear();
        }
    }
}
