/*
 * Holds one input entry: a list of fields, two optional action buttons, and three events that
 * report value, visibility and enabled changes. Values go in through SetField, which validates the
 * value, stores it and raises ChangeEvent, and puts the old value back if a handler throws.
 * IsVisible, EnableFields and ShowFields change state directly, but ShowFields raises no event.
 * ValidationFailed ignores field errors while the entry is hidden.
 */
using System;
using System.Collections.Generic;

namespace Tordalio
{
    public class InputElement
    {
        private InputElementType type;
        private List<InputField> fields = new List<InputField>();
        private InputButton actionButton1;
        private InputButton actionButton2;
        private bool visible = true;
        /// <summary>
        /// Stays -1 until a constructor or the ElementId setter assigns an id.
        /// </summary>
        private int elementId = -1;


        public event EventHandler<InputChangeEventArgs> ChangeEvent;
        public event EventHandler<InputVisibleEventArgs> VisibilityEvent;
        public event EventHandler<InputEnabledEventArgs> EnableEvent;

        public InputButton ActionButton1
        {
            get { return actionButton1;  }
            set { actionButton1 = value; }
        }

        public InputButton ActionButton2
        {
            get { return actionButton2; }
            set { actionButton2 = value; }
        }

        /// <summary>
        /// A hidden entry never reports failure. Otherwise this is true as soon as one non-null
        /// field has failed, and null slots are skipped.
        /// </summary>
        public bool ValidationFailed
        {
            get
            {
                bool failed = false;

                if (IsVisible)
                {
                    foreach (InputField f in fields)
                    {
                        if (f != null && f.ValidationFailed)
                        {
                            failed = true;
                            break;
                        }
                    }
                }
                return failed;
            }
        }

        public int ElementId
        {
            get { return elementId; }
            set { elementId = value; }
        }

        public InputElementType Type
        {
            get { return type; }
        }

        public bool IsVisible
        {
            get { return visible; }
            // The event is raised only on a real change, so setting the same value twice fires
            // nothing.
            set
            {
                if (visible != value)
                {
                    visible = value;
                    if (VisibilityEvent != null)
                    {
                        VisibilityEvent(this, new InputVisibleEventArgs(value));
                    }
                }
            }
        }

        public InputElement(UILogicBase.InputID elementId, InputElementType type, bool visible, params InputField[] fields)
            : this((int)elementId, type, visible, fields)
        {
        }

        /// <summary>
        /// Fields are copied in order, null entries included, and each position is the index that
        /// SetField, EnableFields and ShowFields use.
        /// </summary>
        public InputElement(int elementId, InputElementType type, bool visible, params InputField[] fields)
        {
            this.elementId = elementId;
            this.type = type;
            this.visible = visible;

            foreach (InputField f in fields) { this.fields.Add(f); }
        }

        public bool SetField(int field, object value)
        {
            bool result = false;

            // Returns false for an index out of range, for a null slot, or for a field that is
            // already inside SetField, which stops a ChangeEvent handler from re-entering the same
            // field.
            if (field >= 0 && field < fields.Count && fields[field] != null && !fields[field].changing)
            {
                try
                {
                    fields[field].changing = true;

                    // Only a valid value that differs from the current one is stored; an equal
                    // value leaves result false and raises no event.
                    if (fields[field].Validate(value) && !fields[field].Value.Equals(value))
                    {
                        object oldValue = fields[field].Value;

                        fields[field].Value = value;

                        try
                        {
                            result = true;
                            if (ChangeEvent != null) ChangeEvent(this, new InputChangeEventArgs(fields[field], field, fields[field].Value));
                        }
                        catch
                        {
                            // If a handler throws, the field gets its previous value back before
                            // the exception moves on, so a failed notification leaves no change
                            // behind.
                            fields[field].Value = oldValue;

                            throw;
                        }
                    }
                }
                finally
                {
                    // Cleared in every case, so the field accepts later calls even after an
                    // exception.
                    fields[field].changing = false;
                }
            }

            return result;
        }

        public List<InputField> Fields
        {
            get { return fields; }
        }

        public void EnableFields(params bool[] enable)
        {
            // Only min(enable.Length, fields.Count) fields change. With 3 flags and 5 fields,
            // fields 3 and 4 keep their state; extra flags are ignored.
            for (int i = 0; i < enable.Length && i < fields.Count; ++i)
            {
                if (fields[i] != null)
                {
                    fields[i].Enabled = enable[i];
                }
            }

            // Raised even when no field changed, for example with an empty array, and it carries
            // the flags as they were passed.
            if (EnableEvent != null)
            {
                EnableEvent(this, new InputEnabledEventArgs(enable));
            }
        }

        /// <summary>
        /// Uses the same index rule as EnableFields, but raises no event.
        /// </summary>
        public void ShowFields(params bool[] visible)
        {
            for (int i = 0; i < visible.Length && i < fields.Count; ++i)
            {
                if (fields[i] != null)
                {
                    fields[i].Visible = visible[i];
                }
            }
        }
    }
}
