/*
 * Hosts a NumericUpDown in a ToolStrip so a toolbar can carry a number box. The Maximum, Minimum,
 * Increment, Value and TextAlign properties pass straight through to the hosted control by casting
 * Control. ToolStripControlHost calls OnSubscribeControlEvents and OnUnsubscribeControlEvents when
 * it attaches or detaches the control. These hook the inner ValueChanged, so OnValueChanged can
 * re-raise it as this item's own event.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MBTcpClient
{ 
    /// <summary>
    /// Makes the designer offer this item on a ToolStrip only.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripNumberControl : ToolStripControlHost
    {

        /// <summary>
        /// Passing a new NumericUpDown to the base means Control is always one, so every cast below
        /// succeeds.
        /// </summary>
        public ToolStripNumberControl()
            : base(new NumericUpDown())
        {
        }
        
        /// <summary>
        /// The base call must run first to keep the host's own event wiring.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);

            // Add event handler 
            ((NumericUpDown)(control)).ValueChanged += new EventHandler(OnValueChanged);
        }

        /// <summary>
        /// Delegate equality by target and method lets this new EventHandler remove the one added
        /// earlier.
        /// </summary>
        protected override void OnUnsubscribeControlEvents(Control control)
        { 
            base.OnUnsubscribeControlEvents(control);
            
            // Remove event handler
            ((NumericUpDown)(control)).ValueChanged -= new EventHandler(OnValueChanged);
        }

         public event EventHandler ValueChanged;
        
        /// <summary>
        /// Typed as Control, so callers must cast to reach the NumericUpDown members.
        /// </summary>
        public Control NumericUpDownControl
        {
            get
            {
                return Control as NumericUpDown;
            }
        }

        // Expose the Maximum of the underlying NumericUpDown control.
        public decimal Maximum
        {
            get
            {
                return ((NumericUpDown)(Control)).Maximum;
            }
            set
            {
                ((NumericUpDown)(Control)).Maximum = value;
            }
        }
        // Expose the Minimum of the underlying NumericUpDown control.
        public decimal Minimum
        {
            get
            {
                return ((NumericUpDown)(Control)).Minimum;
            }
            set
            {
                ((NumericUpDown)(Control)).Minimum = value;
            }
        }

        public decimal Increment
        {
            get
            {
                return ((NumericUpDown)(Control)).Increment;
            }
            set
            {
                ((NumericUpDown)(Control)).Increment = value;
            }
        }
        
        public decimal Value 
        {
            get
            {
                return ((NumericUpDown)(Control)).Value;
            }
            set
            {
                // NumericUpDown throws when the value is outside Minimum..Maximum, and the catch
                // drops that. With a Maximum of 100, setting 150 leaves the old value in place.
                try
                {
                    ((NumericUpDown)(Control)).Value = value;
                }
                catch
                {
                }
            }
        }

        public HorizontalAlignment TextAlign
        {
            get
            {
                return ((NumericUpDown)(Control)).TextAlign;
            }
            set
            {
                ((NumericUpDown)(Control)).TextAlign = value;
            }
        }

        /// <summary>
        /// Passes this as the sender, so handlers see the toolbar item rather than the inner
        /// control.
        /// </summary>
        public void OnValueChanged(object sender, EventArgs e)
        {
            // raise the owner event
            if (this.ValueChanged != null)
                this.ValueChanged(this, e);
        }

    }
}
