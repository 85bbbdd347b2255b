// Stand-in for ComponentFactory.Krypton.Toolkit, the Krypton themed control suite, which no
// registry here serves. It is not the real library: the controls are the plain Windows Forms
// ones with the properties MassFileMover's designer code sets, and a palette is only a back
// colour that KryptonPanel paints.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Enums

    public enum LabelStyle { NormalControl }

    public enum PaletteMode { Global }

    public enum InputControlStyle { Standalone }

    public enum ButtonStyle { Standalone, InputControl }

    public enum PaletteBackStyle { PanelStandalone }

    public enum PaletteModeManager
    {
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        ProfessionalOffice2003,
        ProfessionalSystem,
        SparkleBlue
    }

    #endregion

    #region Palettes

    public interface IPalette
    {
        Color BackColor { get; }
    }

    public class PaletteOffice2007Blue : IPalette
    {
        public Color BackColor { get { return Color.FromArgb(191, 219, 255); } }
    }

    public class PaletteOffice2007Silver : IPalette
    {
        public Color BackColor { get { return Color.FromArgb(208, 212, 221); } }
    }

    public class PaletteOffice2007Black : IPalette
    {
        public Color BackColor { get { return Color.FromArgb(150, 150, 150); } }
    }

    public class PaletteProfessionalOffice2003 : IPalette
    {
        public Color BackColor { get { return Color.FromArgb(227, 239, 255); } }
    }

    public class PaletteProfessionalSystem : IPalette
    {
        public Color BackColor { get { return SystemColors.Control; } }
    }

    public class PaletteSparkleBlue : IPalette
    {
        public Color BackColor { get { return Color.FromArgb(110, 135, 175); } }
    }

    #endregion

    public class KryptonManager : Component
    {
        #region Properties

        public static readonly IPalette PaletteOffice2007Blue = new PaletteOffice2007Blue();
        public static readonly IPalette PaletteOffice2007Silver = new PaletteOffice2007Silver();
        public static readonly IPalette PaletteOffice2007Black = new PaletteOffice2007Black();
        public static readonly IPalette PaletteProfessionalOffice2003 = new PaletteProfessionalOffice2003();
        public static readonly IPalette PaletteProfessionalSystem = new PaletteProfessionalSystem();
        public static readonly IPalette PaletteSparkleBlue = new PaletteSparkleBlue();

        // Initialised after the palettes above, in the order the fields are written.
        private static IPalette _CurrentGlobalPalette = PaletteOffice2007Blue;
        private PaletteModeManager _GlobalPaletteMode = PaletteModeManager.Office2007Blue;

        public static IPalette CurrentGlobalPalette
        {
            get { return _CurrentGlobalPalette; }
        }

        public PaletteModeManager GlobalPaletteMode
        {
            get { return _GlobalPaletteMode; }
            set
            {
                _GlobalPaletteMode = value;

                IPalette[] palettes = { PaletteOffice2007Blue, PaletteOffice2007Silver, PaletteOffice2007Black, PaletteProfessionalOffice2003, PaletteProfessionalSystem, PaletteSparkleBlue };
                SetCurrent(palettes[(int)value]);
            }
        }

        /// <summary>
        /// Null leaves the current palette.
        /// </summary>
        public IPalette GlobalPalette
        {
            get { return _CurrentGlobalPalette; }
            set
            {
                if (value != null)
                    SetCurrent(value);
            }
        }

        #endregion

        public static event EventHandler GlobalPaletteChanged;

        public KryptonManager(IContainer container)
        {
            container.Add(this);
        }

        private static void SetCurrent(IPalette Palette)
        {
            _CurrentGlobalPalette = Palette;

            if (GlobalPaletteChanged != null)
                GlobalPaletteChanged(null, EventArgs.Empty);
        }
    }

    #region Values

    public class ContentValues
    {
        private Control _Owner;

        public ContentValues(Control Owner)
        {
            _Owner = Owner;
        }

        public string ExtraText { get; set; }
        public Image Image { get; set; }

        public string Text
        {
            get { return _Owner.Text; }
            set { _Owner.Text = value; }
        }
    }

    public class ButtonImageStates
    {
        public Image ImageCheckedNormal { get; set; }
        public Image ImageCheckedPressed { get; set; }
        public Image ImageCheckedTracking { get; set; }
    }

    public class ButtonValues : ContentValues
    {
        private ButtonImageStates _ImageStates = new ButtonImageStates();

        public ButtonValues(Control Owner) : base(Owner) { }

        public ButtonImageStates ImageStates
        {
            get { return _ImageStates; }
        }
    }

    #endregion

    #region Controls

    /// <summary>
    /// Adds nothing to Form, so the window keeps the system frame. The real KryptonForm draws its
    /// own palette-styled chrome.
    /// </summary>
    public class KryptonForm : Form
    {
    }

    public class KryptonLabel : Label
    {
        private ContentValues _Values;

        public KryptonLabel()
        {
            _Values = new ContentValues(this);
            AutoSize = true;
        }

        public LabelStyle LabelStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public ContentValues Values { get { return _Values; } }
    }

    public class KryptonCheckBox : CheckBox
    {
        private ContentValues _Values;

        public KryptonCheckBox()
        {
            _Values = new ContentValues(this);
            AutoSize = true;
        }

        public LabelStyle LabelStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public ContentValues Values { get { return _Values; } }
    }

    public class KryptonButton : Button
    {
        private ButtonValues _Values;

        public KryptonButton()
        {
            _Values = new ButtonValues(this);
        }

        public ButtonStyle ButtonStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public ButtonValues Values { get { return _Values; } }
    }

    public class KryptonTextBox : TextBox
    {
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
    }

    public class KryptonNumericUpDown : NumericUpDown
    {
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public ButtonStyle UpDownButtonStyle { get; set; }
    }

    /// <summary>
    /// Paints its background in the current global palette's colour and repaints when it changes.
    /// </summary>
    public class KryptonPanel : Panel, ISupportInitialize
    {
        public KryptonPanel()
        {
            BackColor = KryptonManager.CurrentGlobalPalette.BackColor;
            KryptonManager.GlobalPaletteChanged += new EventHandler(KryptonManager_GlobalPaletteChanged);
        }

        public PaletteMode PaletteMode { get; set; }
        public PaletteBackStyle PanelBackStyle { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        private void KryptonManager_GlobalPaletteChanged(object sender, EventArgs e)
        {
            BackColor = KryptonManager.CurrentGlobalPalette.BackColor;
        }

        protected override void Dispose(bool disposing)
        {
            KryptonManager.GlobalPaletteChanged -= new EventHandler(KryptonManager_GlobalPaletteChanged);
            base.Dispose(disposing);
        }
    }

    #endregion
}
