/*
 * Small always-on-top WinForms window that lists ReferenceMonitorItem objects added through
 * AddListItem. A DispatcherTimer redraws the list once a second from construction until the form
 * closes. A button forces a full garbage collection, and resizing the form stretches the list box
 * with it.
 */
using System.Windows.Threading;

namespace CalleVex.Common.Util
{
    public class ReferenceMonitorWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListBox ui_lstReference;
        private System.Windows.Forms.Button GC;

        DispatcherTimer _timer;

        #region "Dispose"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.ui_lstReference = new System.Windows.Forms.ListBox();
            this.GC = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ui_lstReference
            // 
            this.ui_lstReference.FormattingEnabled = true;
            this.ui_lstReference.ItemHeight = 12;
            this.ui_lstReference.Location = new System.Drawing.Point(-3, 57);
            this.ui_lstReference.Name = "ui_lstReference";
            this.ui_lstReference.Size = new System.Drawing.Size(555, 388);
            this.ui_lstReference.TabIndex = 0;
            // 
            // GC
            // 
            this.GC.Location = new System.Drawing.Point(12, 12);
            this.GC.Name = "GC";
            this.GC.Size = new System.Drawing.Size(192, 28);
            this.GC.TabIndex = 1;
            this.GC.Text = "garbage collect";
            this.GC.UseVisualStyleBackColor = true;
            this.GC.Click += new System.EventHandler(this.GC_Click);
            // 
            // ReferenceMonitorWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 443);
            this.Controls.Add(this.GC);
            this.Controls.Add(this.ui_lstReference);
            this.Name = "ReferenceMonitorWindow";
            this.Text = "ReferenceMonitorWindow";
            this.ResumeLayout(false);

        }
        public ReferenceMonitorWindow()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // DispatcherTimer raises Tick on the thread that created it, so UpdateListBox runs on
            // the form's UI thread.
            _timer = new DispatcherTimer();
            _timer.Interval = System.TimeSpan.FromMilliseconds(1000);
            _timer.Tick += new System.EventHandler(timer_Tick);
            _timer.Start();

            this.TopMost = true;

            this.SizeChanged += new System.EventHandler(ReferenceMonitorWindow_SizeChanged);
        }



        protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs args)
        {
            // Stops the ticks so that UpdateListBox is no longer called for a closed form.
            _timer.Stop();
        }
        private void timer_Tick(object sender, System.EventArgs e)
        {
            this.UpdateListBox();
        }
        private void GC_Click(object sender, System.EventArgs e)
        {
            // Collect, wait for finalizers, then collect again, so that objects released only once
            // their finalizers have run are reclaimed as well.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }
        public void AddListItem(ReferenceMonitorItem item)
        {
            ui_lstReference.Items.Add(item);
        }
        private void UpdateListBox()
        {
            // Removing and reinserting each item at the same index makes the ListBox redraw it
            // from a fresh ToString(), so the shown text follows the item's current state.
            for (int i = 0; i < ui_lstReference.Items.Count; i++)
            {
                object refItem = ui_lstReference.Items[i];
                ui_lstReference.Items.RemoveAt(i);
                ui_lstReference.Items.Insert(i, refItem);
            }

            // Selects the last item; for an empty list the value is -1, which clears the
            // selection.
            ui_lstReference.SelectedIndex = ui_lstReference.Items.Count - 1;
        }
        private void ReferenceMonitorWindow_SizeChanged(object sender, System.EventArgs args)
        {
            // Keeps the list below the button row: a 550-pixel-wide, 443-pixel-high form gives a
            // 540 by 363 list.
            ui_lstReference.Width = this.Width - 10;
            ui_lstReference.Height = this.Height - 80;
        }
    }
}
