/*
 * Control that edits an IPv4 address as four text boxes taken from its template. OnApplyTemplate
 * wires key and text handlers to each box, then fills the boxes from InitNum. ToString and
 * HexToString read the four boxes back. SetIPFromFormatted writes a dotted string into them. Every
 * member that reads the boxes needs the template applied first.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
  public class IPTextBox : Control
  {
    private TextBox Aclass;
    private TextBox Bclass;
    private TextBox Cclass;
    private TextBox Dclass;

    /// <summary>
    /// The property is registered under the name "InitNum", matching the CLR wrapper below, with
    /// "0" as its default.
    /// </summary>
    public static readonly DependencyProperty InitialNumberProperty;

    static IPTextBox()
    {
      var IPMetadata = new PropertyMetadata("0");

      InitialNumberProperty = DependencyProperty.Register("InitNum", typeof(string), typeof(IPTextBox), IPMetadata);
      DefaultStyleKeyProperty.OverrideMetadata(typeof(IPTextBox), new FrameworkPropertyMetadata(typeof(IPTextBox)));
    }

    public string InitNum
    {
      get { return (string)GetValue(InitialNumberProperty); }
      set { SetValue(InitialNumberProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Each part is found by name; if the template lacks one, "as" yields null and
      // SetTextBoxHandler throws NullReferenceException.
      Aclass = Template.FindName("AClass", this) as TextBox;
      SetTextBoxHandler(Aclass);
      Bclass = Template.FindName("BClass", this) as TextBox;
      SetTextBoxHandler(Bclass);
      Cclass = Template.FindName("CClass", this) as TextBox;
      SetTextBoxHandler(Cclass);
      Dclass = Template.FindName("DClass", this) as TextBox;
      SetTextBoxHandler(Dclass);

      // InitNum is applied only here, after all four boxes exist; later changes to InitNum do not
      // update the boxes.
      InitNumber();
    }

    private void SetTextBoxHandler(TextBox ipClass)
    {
      ipClass.TextChanged += IPclass_TextChanged;
      ipClass.KeyDown += IPclass_KeyDown;
    }

    /// <summary>
    /// Top-row digits, keypad digits and Tab pass through; every other key is marked handled.
    /// </summary>
    void IPclass_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if ((IsNumKey(e.Key)) || (e.Key == System.Windows.Input.Key.Tab))
        return;

      else
        e.Handled = true;

    }

    private bool IsNumKey(System.Windows.Input.Key key)
    {
      if (
          ((System.Windows.Input.Key.D0 <= key) && (key <= System.Windows.Input.Key.D9)) ||
          ((System.Windows.Input.Key.NumPad0 <= key) && (key <= System.Windows.Input.Key.NumPad9)) ||
          (key == System.Windows.Input.Key.Tab))
      {
        return true;
      }
      return false;
    }

    void IPclass_TextChanged(object sender, TextChangedEventArgs e)
    {
      TextBox textBox = sender as TextBox;

      // Only texts of three or more characters are checked, since two digits cannot exceed 255.
      // "300" shows the warning and is reset to "255", which raises TextChanged again but passes.
      // Text that does not parse, such as "1a2", shows the exception message.
      if (2 < textBox.Text.Length)
      {
        try
        {
          if (0 > int.Parse(textBox.Text) || 255 < int.Parse(textBox.Text))
          {
            MessageBox.Show("1 ~ 255 사이의 값만 허용됩니다.", "경고", MessageBoxButton.OK);
            textBox.Text = "255";
            return;
          }
        }
        catch (Exception exception)
        {
          MessageBox.Show(exception.Message, "경고", MessageBoxButton.OK);
          // The parse error is shown to the user and the handler returns.
          return;
        }
      }
    }

    public override string ToString()
    {
      // The boxes are joined as they stand, so an empty box gives text like "10..0.1".
      return Aclass.Text + "." + Bclass.Text + "." + Cclass.Text + "." + Dclass.Text;
    }

    public string HexToString()
    {
      if (IsValue(Aclass.Text) && IsValue(Bclass.Text) && IsValue(Cclass.Text) && IsValue(Dclass.Text))
      {
        return "0x " + DecToHexString(int.Parse(Aclass.Text)) + "." + DecToHexString(int.Parse(Bclass.Text)) + "." + DecToHexString(int.Parse(Cclass.Text)) + "." + DecToHexString(int.Parse(Dclass.Text));
      }
      return "0x ";
    }

    private string DecToHexString(int dec)
    {
      return dec.ToString("X");
    }

    private int HexToDec(string hex)
    {
      return int.Parse(hex, System.Globalization.NumberStyles.HexNumber);
    }

    private bool IsValue(string text)
    {
      if (0 < text.Length)
        return true;
      return false;
      
    }

    private void InitNumber()
    {
      uint IP;

      if (uint.TryParse(InitNum, out IP))
      {
        uint tempNUM = IP;

        // The bytes of InitNum are read from most to least significant: "3232235521" (0xC0A80001)
        // gives 192, 168, 0, 1. Text that does not parse as uint leaves the boxes unchanged.
        short fourth = (short)((0x000000ff & tempNUM));
        short third = (short)((0x0000ff00 & tempNUM) >> 8);
        short second = (short)((0x00ff0000 & tempNUM) >> 16);
        short first = (short)((0xff000000 & tempNUM) >> 24);

        Aclass.Text = first.ToString();
        Bclass.Text = second.ToString();
        Cclass.Text = third.ToString();
        Dclass.Text = fourth.ToString();
      }
    }

    public void SetIPFromFormatted(string strIP)
    {
      try
      {
        // Fewer than four segments raise IndexOutOfRangeException, and a non-numeric segment
        // raises FormatException. The empty catch swallows both, leaving the boxes unchanged.
        // Segments after the fourth are ignored.
        string[] strList = strIP.Split(new char[] { '.', });

        if ((strList[0] != null) && (strList[1] != null) && (strList[2] != null) && (strList[3] != null))
        {
          int A = int.Parse(strList[0]);
          int B = int.Parse(strList[1]);
          int C = int.Parse(strList[2]);
          int D = int.Parse(strList[3]);

          if ((0 < A && A < 256) && (0 < B && B < 256) && (0 < C && C < 256) && (0 < D && D < 256))
          {
            Aclass.Text = A.ToString();
            Bclass.Text = B.ToString();
            Cclass.Text = C.ToString();
            Dclass.Text = D.ToString();
          }
          else
          {
            return;
          }
        }
        else
        {
          return;
        }
      }
      catch (Exception)
      {
      }
    }
  }
}
