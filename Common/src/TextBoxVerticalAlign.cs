/*
 * Wraps a borderless TextBox in a bordered user control and recenters it vertically on each
 * resize, so a taller control shows its text at mid-height. The properties forward to the inner
 * box.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Common {
  public partial class TextBoxVerticalAlign : UserControl {
    public TextBoxVerticalAlign() {
      InitializeComponent();
    }

    private void TextBoxVerticalAlign_Resize(object sender, EventArgs e) {
      T.Left = 0;
      T.Width = ClientSize.Width;
      T.Top = (ClientSize.Height - T.Height) / 2;
    }

    public string Text { get { return T.Text; } set { T.Text = value; } }
    public HorizontalAlignment TextAlign { get { return T.TextAlign; } set { T.TextAlign = value; } }
    /// <summary>
    /// Copies the inner box's colour to the container so both match.
    /// </summary>
    public bool ReadOnly { get { return T.ReadOnly; } set { T.ReadOnly = value; BackColor = T.BackColor; } }
    new public Color BackColor { get { return base.BackColor; } set { base.BackColor = T.BackColor = value; } }
  }
}
