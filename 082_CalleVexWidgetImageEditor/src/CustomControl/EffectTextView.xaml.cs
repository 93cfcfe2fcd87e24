/*
 * A collapsible text-options panel that pushes font, size, colour, alignment and style choices to
 * the parent ModifyMenuView's detail canvas as soon as each control changes. Each handler casts
 * Parent to ModifyMenuView, returns if that fails, writes one canvas property, and enables OK and
 * Cancel. OK records an undo step and snapshots the image data. Cancel restores the last snapshot.
 * Both then disable the two buttons again. The font and size lists are filled once in the
 * constructor, and InitTextView later resets the selections to their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.UI;
using System.Windows.Controls.Ribbon.Primitives;
using CalleVex.UI.Controls;
using CalleVex.Widget.ImageEditor.CustomCanvas;
using System.Windows.Forms;
using ColorDialog = System.Windows.Forms.ColorDialog;

using System.Windows.Controls.Ribbon;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// EffectTextView.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 
    public partial class EffectTextView :  Expander, IApplyCancel
    {
        private bool bedited = false;
        /// <summary>
        /// The setter keeps OK and Cancel enabled in step with the flag. SetButton changes the same
        /// two buttons without touching this field.
        /// </summary>
        public bool bEdited
        {
            get { return bedited; }
            set
            {
                bedited = value;
                okBtn.IsEnabled = bedited;
                cancelBtn.IsEnabled = bedited;
            }
        }

        /// <summary>
        /// Position in fontCombo of the default font resource, recorded while the list is filled.
        /// It stays 0 if no family name matches.
        /// </summary>
        int firstSelectFontIndex;

        /// <summary>
        /// Holds the dialog's custom colours between openings. It starts null, so the first dialog
        /// shows its own defaults.
        /// </summary>
        int[] _customColors;

        private void colorButton_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog _colorDialog = new ColorDialog();
            _colorDialog.FullOpen = true;
            _colorDialog.CustomColors = _customColors;

            DialogResult diagresult = _colorDialog.ShowDialog();
            if (diagresult == DialogResult.OK)
            {
                // The chosen WinForms colour is converted to a WPF colour, sent to the canvas and
                // shown in the button swatch. This path uses the cast result without a null check,
                // so the panel must be hosted in a ModifyMenuView here.
                ModifyMenuView modify = this.Parent as ModifyMenuView;
                System.Windows.Media.Color clr = ColorExtension.Convert(_colorDialog.Color);
                modify.MainUI.detailCanvas.TextColor = clr;
                colorButton.Content = MakeColorRect(clr);
                SetButton(true);
            }
            // Copied back whatever the dialog result, so custom colours defined in a cancelled
            // dialog are still offered next time.
            _customColors = _colorDialog.CustomColors;
        }

        private void InitFontFamily()
        {
            int fontindex = 0;
            string enFontname;
            foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
            {
                enFontname = "";

                // Only the last name enumerated from FamilyNames is kept, so a family with several
                // names is listed once, under that last name. Families with no names are skipped.
                foreach (string FamilyName in fontFamily.FamilyNames.Values)
                {
                    enFontname = FamilyName;
                }
                if (enFontname.Length > 0)
                {
                    fontCombo.Items.Add(enFontname);

                    // If more than one listed name equals the default font resource, the last
                    // match becomes the selection and the reset target.
                    if (enFontname == CalleVex.Common.Resources.Res.IEW_DEFAULTFONT)
                    {
                        fontindex = fontCombo.Items.Count - 1;
                       firstSelectFontIndex = fontindex;
                    }
                }
            }
            fontCombo.SelectedIndex = fontindex;
        }

        private void InitFontSize()
        {
            // Nineteen sizes. For example, index 11 is 26 and index 2 is 10, which InitTextView
            // selects.
            double[] f = {8,9,10, 11, 
                         12, 14, 16, 18,  20,22,24,
                         26,28, 36, 48, 72,  80, 88,
                         96};
            double dsize;
            foreach (double d in f)
            {
                dsize = (double)d;
                widCombo.Items.Add(dsize);
            }
            // Selects 26 as the starting size.
            widCombo.SelectedIndex = 11;
        }

        private void InitColors()
        {
            // Sets only the swatch, not the canvas, because SetFontColor needs a ModifyMenuView
            // parent that the panel does not have while it is being constructed.
            colorButton.Content = MakeColorRect(Colors.White);
        }

        /// <summary>
        /// Precondition: Parent must be a ModifyMenuView, since the cast result is used without a
        /// check.
        /// </summary>
        private void SetFontColor(System.Windows.Media.Color color)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            modify.MainUI.detailCanvas.TextColor = color;

            colorButton.Content = MakeColorRect(color);
        }


        /// <summary>
        /// Builds a 10 by 10 swatch that serves as the colour button's content.
        /// </summary>
        private Rectangle MakeColorRect(System.Windows.Media.Color color)
        {
            Rectangle rect = new Rectangle();
            rect.Width = 10;
            rect.Height = 10;

            rect.Fill = new SolidColorBrush(color);

            return rect;
        }

        /// <summary>
        /// InitializeComponent must run first so the named combos and buttons exist before the Init
        /// methods fill them. Any selection handlers already attached return early here, because
        /// Parent is not yet a ModifyMenuView.
        /// </summary>
        public EffectTextView()
        {
            this.InitializeComponent();

            InitFontFamily();
            InitFontSize();
            InitColors();
        }

        /// <summary>
        /// Removal with a freshly created delegate works because delegates compare equal when they
        /// share a target and a method.
        /// </summary>
        public void ReleaseEvent()
        {
            this.leftAlignBtn.Click -= new RoutedEventHandler(leftAlignBtn_Click);
            this.rightAlignBtn.Click -= new RoutedEventHandler(rightAlignBtn_Click);
            this.centerAlignBtn.Click -= new RoutedEventHandler(centerAlignBtn_Click);

            this.islineBtn.Click -= new RoutedEventHandler(islineBtn_Click);
            this.isitalicBtn.Click -= new RoutedEventHandler(isitalicBtn_Click);
            this.isboldBtn.Click -= new RoutedEventHandler(isboldBtn_Click);
            this.isshadowBtn.Click -= new RoutedEventHandler(isshadowBtn_Click);

            this.okBtn.Click -= new RoutedEventHandler(okBtn_Click);
            this.cancelBtn.Click -= new RoutedEventHandler(cancelBtn_Click);
            this.fontCombo.SelectionChanged -= new SelectionChangedEventHandler(fontCombo_SelectionChanged);
            this.widCombo.SelectionChanged -= new SelectionChangedEventHandler(widCombo_SelectionChanged);
        }

        /// <summary>
        /// Changing the selected index raises SelectionChanged, so an attached handler pushes size
        /// 10 and the default font to the canvas and enables OK and Cancel. Black is then written
        /// to the canvas directly.
        /// </summary>
        public void InitTextView()
        {
            widCombo.SelectedIndex = 2; 
            fontCombo.SelectedIndex = firstSelectFontIndex;

            SetFontColor(Colors.Black);
        }

        private void SetButton(bool flag)
        {
            okBtn.IsEnabled = flag;
            cancelBtn.IsEnabled = flag;
        }

        /// <summary>
        /// Depth-first search that returns the first element whose exact runtime type equals type,
        /// so subclasses do not match. ApplyTemplate runs before the children are counted so that
        /// templated parts exist. It returns null when nothing matches.
        /// </summary>
        public Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
            {
                return null;
            }

            if (element.GetType() == type)
            {
                return element;
            }

            Visual foundElement = null;

            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);

                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        /// <summary>
        /// Same depth-first walk, matching on Name. A child that is not a FrameworkElement returns
        /// null, so nothing beneath it is searched.
        /// </summary>
        public object GetDescendantByName(object element, string name)
        {
            FrameworkElement feElement = element as FrameworkElement;

            if (feElement == null)
            {
                return null;
            }

            if (feElement.Name == name)
            {
                return element;
            }

            object foundElement = null;

            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(feElement); i++)
            {
                object child = VisualTreeHelper.GetChild(feElement, i);
                foundElement = GetDescendantByName(child, name);

                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        /// <summary>
        /// When showing, it acts only while the container is hidden. It makes the box and container
        /// visible, takes richTextGraphics out of GraphicsList, adds the container to the canvas
        /// children, focuses the box and copies the text info. When hiding, the canvas draws the
        /// rich text itself.
        /// </summary>
        public void ShowrichTextBox(Boolean bShow)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            if (bShow)
            {
                if (modify.MainUI.detailCanvas.richtextContainer.Visibility == Visibility.Hidden)
                {
                    modify.MainUI.detailCanvas.richTextBox.Visibility = Visibility.Visible;
                    modify.MainUI.detailCanvas.richtextContainer.Visibility = Visibility.Visible;

                    if (modify.MainUI.detailCanvas.GraphicsList.Contains(modify.MainUI.detailCanvas.richTextGraphics))
                    {
                        modify.MainUI.detailCanvas.GraphicsList.Remove(modify.MainUI.detailCanvas.richTextGraphics);
                    }
                    modify.MainUI.detailCanvas.Children.Add(modify.MainUI.detailCanvas.richtextContainer);

                    modify.MainUI.detailCanvas.richTextBox.Focus();

                    modify.MainUI.detailCanvas.CopyrichTextInfo();
                }
            }
            else
            {
                modify.MainUI.detailCanvas.DrawrichTexttoCanvas();
            }
        }

        #region 텍스트 이펙트 추가
        
        private void leftAlignBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            // The three alignment toggles act like radio buttons. Checking one clears the other
            // two. Unchecking leaves TextAlign as it was, yet still enables OK and Cancel.
            if (leftAlignBtn.IsChecked == true)
            {
                centerAlignBtn.IsChecked = false;
                rightAlignBtn.IsChecked = false;

                modify.MainUI.detailCanvas.TextAlign = System.Windows.TextAlignment.Left;
            }
            SetButton(true);
        }

        private void centerAlignBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            if (centerAlignBtn.IsChecked == true)
            {
                leftAlignBtn.IsChecked = false;
                rightAlignBtn.IsChecked = false;

                modify.MainUI.detailCanvas.TextAlign = System.Windows.TextAlignment.Center;
            }
            SetButton(true);
        }

        private void rightAlignBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            if (rightAlignBtn.IsChecked == true)
            {
                leftAlignBtn.IsChecked = false;
                centerAlignBtn.IsChecked = false;

                modify.MainUI.detailCanvas.TextAlign = System.Windows.TextAlignment.Right;
            }
            SetButton(true);
        }
 
        private void islineBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            // Reading IsChecked.Value requires a two-state toggle, because a null (indeterminate)
            // state would throw.
            modify.MainUI.detailCanvas.TextUnderline = islineBtn.IsChecked.Value;
            SetButton(true);
        }

        private void isitalicBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }
          
            if (isitalicBtn.IsChecked == true)
            {
                modify.MainUI.detailCanvas.TextFontStyle = System.Windows.FontStyles.Italic;
            }
            else
            {
                modify.MainUI.detailCanvas.TextFontStyle = System.Windows.FontStyles.Normal;
            }

            SetButton(true);
        }

        private void isboldBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            if (isboldBtn.IsChecked == true)
            {
                modify.MainUI.detailCanvas.TextFontWeight = System.Windows.FontWeights.Bold;
            }
            else
            {
                modify.MainUI.detailCanvas.TextFontWeight = System.Windows.FontWeights.Normal;
            }

            SetButton(true);
        }

        private void fontCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            modify.MainUI.detailCanvas.TextFontFamilyName = fontCombo.SelectedItem.ToString();
            SetButton(true);
        }

        private void widCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            // Items are doubles, so each one round-trips through a string, for example 26 to "26"
            // to 26.0. Both conversions use the current culture, so the value comes back
            // unchanged.
            modify.MainUI.detailCanvas.TextFontSize = Convert.ToDouble(widCombo.SelectedItem.ToString());

            SetButton(true);
        }

        private void isshadowBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            // The shadow toggle drives the canvas TextStrike flag.
            if (isshadowBtn.IsChecked == true)
            {
                modify.MainUI.detailCanvas.TextStrike = true;
            }
            else
            {
                modify.MainUI.detailCanvas.TextStrike  = false;
            }

            SetButton(true);
        }
        #endregion

        #region 버튼 이벤트
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }
            // Order matters: the undo entry is added and labelled first, then MakeLastImageData
            // captures the committed state that a later Cancel returns to.
            modify.MainUI.ImageCanvas.AddUndo(true);
            modify.MainUI.ImageCanvas.LastUndoString = CalleVex.Common.Resources.Res.IEW_TEXT;
            modify.MainUI.ImageCanvas.MakeLastImageData();

            SetButton(false);
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {

            ModifyMenuView modify = this.Parent as ModifyMenuView;
            if (modify == null)
            {
                return;
            }

            // Rolls the canvas back to the image data last captured by MakeLastImageData, which
            // discards every text change made since then.
            modify.MainUI.ImageCanvas.ReturntoLastImageData();

            SetButton(false);
        }

        public void Apply()
        {
            // The IApplyCancel members delegate to the OK and Cancel buttons, so an outside Apply
            // or Cancel goes through the same buttons the user presses.
            okBtn.PerformClick();
        }

        public void Cancel()
        {
            cancelBtn.PerformClick();
        }
        #endregion
    }
}
