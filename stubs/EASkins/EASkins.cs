// Stand-in for EASkins, a MaterialSkin-style skin library: a colour scheme that the skin
// manager applies to the forms it manages, and the skinned form and controls the program uses.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EASkins.Controls;

namespace EASkins
{
    public enum Primary
    {
        BlueGrey500 = 0x607D8B, BlueGrey800 = 0x37474F, BlueGrey900 = 0x263238,
        Indigo100 = 0xC5CAE9, Indigo500 = 0x3F51B5, Indigo700 = 0x303F9F,
        Green200 = 0xA5D6A7, Green600 = 0x43A047, Green700 = 0x388E3C
    }

    public enum Accent
    {
        LightBlue200 = 0x80D8FF, Blue400 = 0x2979FF, Red100 = 0xFF8A80
    }

    public enum TextShade
    {
        WHITE = 0xFFFFFF, BLACK = 0x212121
    }

    public enum MouseState
    {
        HOVER, DOWN, OUT
    }

    public class ColorScheme
    {
        public readonly Color PrimaryColor, DarkPrimaryColor, LightPrimaryColor, AccentColor, TextColor;

        public ColorScheme(Primary primary, Primary darkPrimary, Primary lightPrimary, Accent accent, TextShade textShade)
        {
            PrimaryColor = rgb((int)primary);
            DarkPrimaryColor = rgb((int)darkPrimary);
            LightPrimaryColor = rgb((int)lightPrimary);
            AccentColor = rgb((int)accent);
            TextColor = rgb((int)textShade);
        }

        private static Color rgb(int value)
        {
            return Color.FromArgb(255, (value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF);
        }
    }

    public class MaterialSkinManager
    {
        public enum Themes
        {
            LIGHT, DARK
        }

        public static MaterialSkinManager Instance { get; } = new MaterialSkinManager();

        private readonly List<Form> forms = new List<Form>();
        private ColorScheme colorScheme = new ColorScheme(Primary.BlueGrey800, Primary.BlueGrey900, Primary.BlueGrey500, Accent.LightBlue200, TextShade.WHITE);

        public Themes Theme { get; set; } = Themes.LIGHT;

        public ColorScheme ColorScheme
        {
            get { return colorScheme; }
            set
            {
                colorScheme = value;
                forms.ForEach(apply);
            }
        }

        public void AddFormToManage(Form form)
        {
            forms.Add(form);
            apply(form);
        }

        private void apply(Form form)
        {
            form.BackColor = colorScheme.PrimaryColor;
            if (form.MainMenuStrip is MaterialMenuStrip menu)
            {
                menu.BackColor = colorScheme.DarkPrimaryColor;
                menu.ForeColor = colorScheme.TextColor;
            }
        }
    }
}

namespace EASkins.Controls
{
    public class MaterialMenuStrip : MenuStrip
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }
}

namespace EASkins.Controls
{
    /// <summary>
    /// A skinned form: its content goes into plMain, below the caption band.
    /// </summary>
    public class ZForm : Form
    {
        protected Panel plMain = new Panel { Dock = DockStyle.Fill, BackColor = SystemColors.Control };
        private bool fullScreen;

        public ZForm()
        {
            Controls.Add(plMain);
        }

        public bool FullScreen
        {
            get { return fullScreen; }
            set
            {
                fullScreen = value;
                FormBorderStyle = value ? FormBorderStyle.None : FormBorderStyle.Sizable;
                if (value)
                {
                    WindowState = FormWindowState.Maximized;
                }
            }
        }
    }
}

namespace EASkins.Controls
{
    public class MaterialRaisedButton : Button
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public bool Primary { get; set; }
        public Image Icon { get; set; }
    }

    public class MaterialLabel : Label
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    public class ZPanel : Panel { }

    public class Ami_Separator : Label
    {
        public Ami_Separator()
        {
            BorderStyle = BorderStyle.Fixed3D;
            AutoSize = false;
            Height = 2;
        }
    }

    public class Emi_Label : Label { }

    public class ExButtonGray : Button
    {
        public object Command { get; set; }
        public bool Selectable { get; set; }
        public Size ImageSize { get; set; }
        public Color ExActiveBackColor { get; set; }
        public Color ExActiveForeColor { get; set; }
        public Color ExBackColor { get; set; }
        public Color ExDisableBackColor { get; set; }
        public Color ExForeColor { get; set; }
        public Color ExHoverBackColor { get; set; }
        public Color ExHoverForeColor { get; set; }
    }
}
