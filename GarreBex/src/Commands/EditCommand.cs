using System.Reflection;
using GarreBex.DataboundTreeView;
using GarreBex.UndoRedo;
using GarreBex.WindowsComponents;

namespace GarreBex.Commands
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Edit property in object (e.g. editing text in non-tree property editor).
    /// </summary>
    public class EditCommand : UndoCommand
    {
        readonly object obj;
        readonly PropertyInfo propertyInfo;
        readonly object originalValue;
        private object newValue;
        private int currencyPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditCommand"/> class.
        /// </summary>
        /// <param name="obj">The object whose property is to be edited.</param>
        /// <param name="property">The property to edit.</param>
        public EditCommand(object obj, string property)
        {
            this.obj = obj;
            // GetProperty returns null for an unknown or misspelled name, and the next line then
            // throws, so the property must exist and be public.
            propertyInfo = obj.GetType().GetProperty(property);
            // The value is captured at construction, so the command must be created before the
            // edit is applied.
            originalValue = propertyInfo.GetValue(obj, null);

            // Only the first data binding is consulted, so a bindable control needs at least one
            // binding or indexing throws.
            if (obj is IBindableComponent)
                currencyPosition = (obj as IBindableComponent).DataBindings[0].BindingManagerBase.Position;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditCommand"/> class.
        /// </summary>
        /// <param name="obj">The object whose property is to be edited.</param>
        public EditCommand(object obj) : this(obj, "Text")
        {
        }

        /// <summary>
        /// Reverse the command on the selected element.
        /// </summary>
        public override void Undo()
        {
            // The binding manager is moved back to the edited row first; setting the value while
            // another row is current would write into the wrong record.
            setCurrencyPosition();
            // The edited value is captured before it is overwritten by the original, otherwise
            // Redo would have nothing to restore.
            storeNewValue();
            propertyInfo.SetValue(obj, originalValue, null);
        }

        /// <summary>
        /// Redo the command on the selected element.
        /// </summary>
        public override void Redo()
        {
            setCurrencyPosition();
            propertyInfo.SetValue(obj, newValue, null);
        }

        /// <summary>
        /// Determines whether the UndoCommand may be added to the history.
        /// </summary>
        /// <returns>True if the UndoCommand may be added to the history.</returns>
        public override bool IsValid()
        {
            storeNewValue();

            // A null original value is compared like any other value.
            if (Equals(originalValue, newValue)) // even if null
                return false;

            // For the nullable date picker both values must parse as dates; an edit to or from a
            // blank date is not recorded.
            return (obj.GetType() != typeof(NullableDateTimePicker)
                   || (DateTime.TryParse(originalValue?.ToString(), out var _)
                       && DateTime.TryParse(newValue.ToString(), out _)));
        }

        /// <summary>
        /// Stores the value this object has been set to.
        /// </summary>
        private void storeNewValue()
        {
            // if it's already been stored, do not store it again
            if (newValue == null)
                newValue = propertyInfo.GetValue(obj, null);
        }

        /// <summary>
        /// Sets the position of the binding manager to the pre-modification position if necessary.
        /// </summary>
        private void setCurrencyPosition()
        {
            if (obj is IBindableComponent && (obj as IBindableComponent).DataBindings[0].BindingManagerBase.Position != currencyPosition)
                (obj as IBindableComponent).DataBindings[0].BindingManagerBase.Position = currencyPosition;
        }
    }
}
