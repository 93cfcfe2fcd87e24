/*
 * A modal color picker. ColorDataes supplies 32 hex strings, and On_UIReady parses them into
 * myColors items for lstColors when the window loads. Picking a list item, clicking the preview
 * rectangle or choosing in the Windows Forms ColorDialog stores the choice in m_DefaultColor and
 * closes with DialogResult true. The close button closes with false. A caller sets the start color
 * with SetReturnColorVariable, shows the window with ShowDialog, and then reads m_DefaultColor.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// Fixed palette in "#RRGGBB" form; On_UIReady slices fixed offsets, so every entry must be
    /// exactly seven characters starting with '#'. Entry order is list order.
    /// </summary>
    public class ColorDataes : ObservableCollection<string>
    {
        public ColorDataes()
        {
            this.Add("#F8947A");
            this.Add("#FCC68C");
            this.Add("#C4DE9A");
            this.Add("#80C69A");
            this.Add("#6ED0FA");
            this.Add("#8092C6");
            this.Add("#A084BC");
            this.Add("#F49ABE");
            this.Add("#EE2228");
            this.Add("#F69222");
            this.Add("#8CC440");
            this.Add("#00A250");
            this.Add("#00ACEE");
            this.Add("#0056A2");
            this.Add("#663090");
            this.Add("#EC008A");
            this.Add("#780000");
            this.Add("#7A4800");
            this.Add("#40641C");
            this.Add("#005626");
            this.Add("#065A7E");
            this.Add("#002456");
            this.Add("#34004A");
            this.Add("#780046");
            this.Add("#FE0000");
            this.Add("#00FE00");
            this.Add("#0000FE");
            this.Add("#FE00FE");
            this.Add("#FEFE00");
            this.Add("#00FEFE");
            this.Add("#FFFFFF");
            this.Add("#000000");

        }
    }

    public partial class WndColors : Window
    {
        /// <summary>
        /// Holds both the starting color and the result, as a public field the caller reads after
        /// the window closes.
        /// </summary>
        public Color    m_DefaultColor;

        
        public WndColors()
        {
            // Set before InitializeComponent so there is a defined color, red, even if
            // SetReturnColorVariable is never called.
            m_DefaultColor = Colors.Red;

            InitializeComponent();

            this.Unloaded += new RoutedEventHandler(WndColors_Unloaded);
        }

        private void WndColors_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching with fresh delegate instances works because delegates compare equal by
            // target and method.
            this.Loaded -= new RoutedEventHandler(this.On_UIReady);
            this.Unloaded -= new RoutedEventHandler(WndColors_Unloaded);

            lstColors.SelectionChanged -= new SelectionChangedEventHandler(this.OnColorSelectionChanged);
            btnColorClose.Click -= new RoutedEventHandler(this.OnBtnColorClose);
            btnOtherColor.Click -= new RoutedEventHandler(this.OnBtnOtherClick);
            rcChoiceColor.MouseLeftButtonDown -= new MouseButtonEventHandler(this.OnChoiceColorClick);
        }

        /// <summary>
        /// Fills the preview from m_DefaultColor, so SetReturnColorVariable must be called before
        /// the window loads to show a caller's color. Example: "#F8947A" gives R "F8" = 248, G "94"
        /// = 148 and B "7A" = 122.
        /// </summary>
        private void On_UIReady(object sender, EventArgs e)
        {
            this.rcChoiceColor.Fill = new SolidColorBrush(m_DefaultColor);
            ColorDataes _ColorDataes = new ColorDataes();

            Color paintColor;
            string bitmapR,bitmapG,bitmapB;
            foreach (string tempStr in _ColorDataes)
            {
                bitmapR = tempStr.Substring(1, 2);
                bitmapG = tempStr.Substring(3, 2);
                bitmapB = tempStr.Substring(5, 2);

                paintColor = Color.FromRgb(
                    Convert.ToByte(bitmapR, 16),
                    Convert.ToByte(bitmapG, 16),
                    Convert.ToByte(bitmapB, 16));

                myColors itemColor = new myColors();
                itemColor.Name = "";
                itemColor.myColor = paintColor;
                itemColor.myBrush = new SolidColorBrush(paintColor);
                lstColors.Items.Add(itemColor);
            }
        }

        /// <summary>
        /// Takes the last added item, and one selection confirms and closes at once; it assumes at
        /// least one item was added.
        /// </summary>
        private void OnColorSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            int nSize = args.AddedItems.Count;
            myColors myC = args.AddedItems[nSize-1] as myColors;
            
            m_DefaultColor = myC.myColor;
            OnOK();
        }

        public void OnBtnColorClose(object sender, RoutedEventArgs e)
        {
            OnCancel();	
        }

        /// <summary>
        /// A cancelled dialog leaves this window open and the color unchanged. Alpha is forced
        /// opaque and only R, G and B are copied from the dialog's color.
        /// </summary>
        public void OnBtnOtherClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog colorD = new System.Windows.Forms.ColorDialog();

            if (colorD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_DefaultColor.A = 0xFF;
                m_DefaultColor.R = colorD.Color.R;
                m_DefaultColor.G = colorD.Color.G;
                m_DefaultColor.B = colorD.Color.B;	
                OnOK();
            }
        }

        /// <summary>
        /// Clicking the preview accepts the current color as it is.
        /// </summary>
        public void OnChoiceColorClick(object sender, MouseEventArgs e)
        {
            OnOK();
        }

        /// <summary>
        /// The ref parameter is only read; its value is copied into m_DefaultColor.
        /// </summary>
        public void SetReturnColorVariable(ref Color returnColor)
        {
            m_DefaultColor = returnColor;
        }

        public void OnOK()
        {
            // Setting DialogResult works only while the window was opened with ShowDialog,
            // otherwise WPF throws InvalidOperationException.
            DialogResult = true;
            Close();
            
        }

        public void OnCancel()
        {
            DialogResult = false;
            Close();	
        }
    }

    /// <summary>
    /// List item type, holding a color and a brush built from the same color; On_UIReady sets Name
    /// to empty.
    /// </summary>
    public class myColors
    {
        private string	name;
        private Color	color;
        private Brush	brush;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public Color myColor
        {
            get { return color; }
            set { color = value; }
        }
        public Brush myBrush
        {
            get { return brush; }
            set { brush = value; }
        }
    }
}
