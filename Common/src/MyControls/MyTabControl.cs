/*
 * A tab control whose tab header strip can be hidden at runtime or in the designer through
 * ShowHeader. With the header hidden, the pages fill the whole control.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MyControls
{
    using TabControl = System.Windows.Forms.TabControl;
    using TabPage = System.Windows.Forms.TabPage;
    using Control = System.Windows.Forms.Control;

    public class MyTabControl : TabControl
    {
        /// <summary>
        /// Win32 tab control message asking for the display rectangle that the tab header leaves
        /// for the pages.
        /// </summary>
        private const int TCM_ADJUSTRECT = 0x1328;

        private System.ComponentModel.IContainer components;

        [DefaultValue(true)]
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Determines when the header will be displayed")]
        public bool ShowHeader 
        {
            get 
            {
                return boHeader;
            }

            // Setting a new value recreates the window handle, so the native control recalculates
            // its layout with or without the header.
            set 
            {
                if (boHeader == value) 
                    return;
                boHeader = value;
                this.RecreateHandle();
                this.Invalidate();
            }
        }
        private bool boHeader = true;

        public MyTabControl()
        {
            InitializeComponent();
        }

        protected override void WndProc(ref Message m)
        {
            // Answering the message with 1 and skipping the base handler means no room is reserved
            // for the tabs while the header is hidden.
            if ((m.Msg == TCM_ADJUSTRECT) && (!boHeader))
            {
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }

        #region Component Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
