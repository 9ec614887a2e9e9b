// Stand-in for the MetroFramework Windows Forms controls (not served by any registry): only what
// MetroDataSelect and its designer file use, on plain Windows Forms. A member with no Windows
// Forms counterpart only keeps its value.
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroColorStyle { Blue, Silver, Yellow }

    public enum MetroThemeStyle { Light }

    public enum MetroLabelSize { Tall }

    public enum MetroComboBoxSize { Tall }

    public enum MetroTileTextSize { Tall }

    public enum MetroTextBoxSize { Medium }

    public static class MetroMessageBox
    {
        /// <summary>
        /// Shows a plain Windows Forms message box, not MetroFramework's own box drawn over the
        /// owner form.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}

namespace MetroFramework.Forms
{
    public class MetroForm : Form
    {
        private bool resizable = true;

        public bool Resizable
        {
            get { return resizable; }
            set
            {
                resizable = value;
                FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
            }
        }

        public MetroColorStyle Style { get; set; }
    }
}

namespace MetroFramework.Controls
{
    public class MetroLabel : Label
    {
        public MetroLabelSize FontSize { get; set; }
    }

    public class MetroComboBox : ComboBox
    {
        public MetroComboBoxSize FontSize { get; set; }
        public bool UseSelectable { get; set; }
    }

    /// <summary>
    /// A clickable tile: a button whose colour is its Style.
    /// </summary>
    public class MetroTile : Button
    {
        private MetroColorStyle style;

        public MetroTile()
        {
            Style = MetroColorStyle.Blue;
        }

        public MetroColorStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                // The colour is the system colour named like the style, whereas MetroFramework
                // paints tiles from its own palette.
                BackColor = Color.FromName(value.ToString());
            }
        }

        public Control ActiveControl { get; set; }
        public MetroTileTextSize TileTextFontSize { get; set; }
        public bool UseSelectable { get; set; }
    }

    public class MetroTextBox : TextBox
    {
        private readonly MetroTextButton customButton = new MetroTextButton();

        public MetroTextButton CustomButton { get { return customButton; } }
        public MetroTextBoxSize FontSize { get; set; }
        public string PromptText { get; set; }
        public string WaterMark { get; set; }
        public Color WaterMarkColor { get; set; }
        public Font WaterMarkFont { get; set; }
        public bool UseSelectable { get; set; }

        public class MetroTextButton : Button
        {
            public MetroColorStyle Style { get; set; }
            public MetroThemeStyle Theme { get; set; }
            public bool UseSelectable { get; set; }
        }
    }
}
