/*
 * Plain settings containers with public get/set auto-properties and no behaviour beyond their
 * constructors. The constructors set chosen string properties to empty strings and a few defaults,
 * while every other number starts at zero and every bool at false. DuctFittingSet is the only
 * class that holds other objects: it composes two Fitting instances. No methods, shared state or
 * required call order exist; callers fill the objects in and read them back.
 */
using System;

namespace WelviVio.LIB
{
    /// <summary>
    /// Groups sprinkler layout values: distances, offset, radius, Kratio and three flags. Apart
    /// from the three fields set in the constructor, a fresh instance holds 0 or false everywhere.
    /// </summary>
    public class SprinklersParam
    {
        public int PipeType
        {
            get;
            set;
        }

        public int PipingSystemType
        {
            get;
            set;
        }

        /// <summary>
        /// This is the only integer in the class with a non-zero start value, 50, from the
        /// constructor. An object initializer such as new SprinklersParam { BeiShu = 10 } runs
        /// after the constructor and so overrides it.
        /// </summary>
        public int BeiShu
        {
            get;
            set;
        }

        public string SymbolName
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }

        public string Danger
        {
            get;
            set;
        }

        public double RowDistance
        {
            get;
            set;
        }

        public double ColDistance
        {
            get;
            set;
        }

        public double PipeDistance
        {
            get;
            set;
        }

        public double SprinlkerDistance
        {
            get;
            set;
        }

        public double OffSet
        {
            get;
            set;
        }

        public double Radius
        {
            get;
            set;
        }

        public double Kratio
        {
            get;
            set;
        }

        public bool Tag
        {
            get;
            set;
        }

        public bool Range
        {
            get;
            set;
        }

        public bool ThreePoint
        {
            get;
            set;
        }

        /// <summary>
        /// Danger and SymbolName start as empty strings rather than null, so reading their Length
        /// or comparing them on a fresh instance does not throw.
        /// </summary>
        public SprinklersParam()
        {
            this.Danger = "";
            this.SymbolName = "";
            this.BeiShu = 50;
        }
    }

    /// <summary>
    /// OffSet starts at 0.0 and Tag at false. All four other strings start empty, while Name starts
    /// with a fixed non-empty label.
    /// </summary>
    public class EquipmentCoilParam
    {
        public double OffSet
        {
            get;
            set;
        }

        public bool Tag
        {
            get;
            set;
        }

        public string StructType
        {
            get;
            set;
        }

        public string InstallType
        {
            get;
            set;
        }

        public string ConnectType
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Factory
        {
            get;
            set;
        }

        public EquipmentCoilParam()
        {
            this.StructType = "";
            this.InstallType = "";
            this.ConnectType = "";
            // Because of this default, a new instance carries a usable Name even if no caller ever
            // sets one.
            this.Name = "风机盘管";
            this.Factory = "";
        }
    }

    /// <summary>
    /// SupplyWater, ReturnWater and CoolWater start at 0.0. Only DefaultValve needs explicit
    /// initialisation to avoid null.
    /// </summary>
    public class EquipmentCoilSetParam
    {
        public double SupplyWater
        {
            get;
            set;
        }

        public double ReturnWater
        {
            get;
            set;
        }

        public double CoolWater
        {
            get;
            set;
        }

        public string DefaultValve
        {
            get;
            set;
        }

        public EquipmentCoilSetParam()
        {
            this.DefaultValve = "";
        }
    }

    /// <summary>
    /// Only Name is initialised. All fourteen double properties (sizes, powers, flows, pipe and
    /// duct dimensions) start at 0.0, so a zero can mean either a real zero or a value that was
    /// never set.
    /// </summary>
    public class EquipmentCoilSetDetailParas
    {
        public string Name
        {
            get;
            set;
        }

        public double Length
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }

        public double High
        {
            get;
            set;
        }

        public double CoolPower
        {
            get;
            set;
        }

        public double HotPower
        {
            get;
            set;
        }

        public double Wind
        {
            get;
            set;
        }

        public double Water
        {
            get;
            set;
        }

        public double PipeInDim
        {
            get;
            set;
        }

        public double PipeOutDim
        {
            get;
            set;
        }

        public double PipeCoolDim
        {
            get;
            set;
        }

        public double DuctSupplyWidth
        {
            get;
            set;
        }

        public double DuctSupplyHigh
        {
            get;
            set;
        }

        public double DuctReturnWidth
        {
            get;
            set;
        }

        public double DuctReturnHigh
        {
            get;
            set;
        }

        public EquipmentCoilSetDetailParas()
        {
            this.Name = "";
        }
    }

    /// <summary>
    /// Holds the same SupplyWater and DefaultValve pair as EquipmentCoilSetParam, without
    /// ReturnWater or CoolWater, and uses the same empty-string default.
    /// </summary>
    public class PumpCoilSetParam
    {
        public double SupplyWater
        {
            get;
            set;
        }

        public string DefaultValve
        {
            get;
            set;
        }

        public PumpCoilSetParam()
        {
            this.DefaultValve = "";
        }
    }

    /// <summary>
    /// The constructor body is empty, so Ratio, DetailLevel and Angle start at 0 and both flags at
    /// false.
    /// </summary>
    public class SystemViewSetParam
    {
        public int Ratio
        {
            get;
            set;
        }

        public int DetailLevel
        {
            get;
            set;
        }

        public int Angle
        {
            get;
            set;
        }

        public bool ViewAngle
        {
            get;
            set;
        }

        public bool View3D
        {
            get;
            set;
        }

        public SystemViewSetParam()
        {
        }
    }

    /// <summary>
    /// Both integers start at 0, because the constructor sets nothing.
    /// </summary>
    public class AddTitleBlocksSetParam
    {
        public int Size
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        public AddTitleBlocksSetParam()
        {
        }
    }

    /// <summary>
    /// Holds a single integer, Major, which starts at 0.
    /// </summary>
    public class DesignNoteSetParam
    {
        public int Major
        {
            get;
            set;
        }

        public DesignNoteSetParam()
        {
        }
    }

    /// <summary>
    /// Holds six string slots. Each one starts as an empty string, so a partly filled instance
    /// never yields null from these getters.
    /// </summary>
    public class Fitting
    {
        public string Elbow
        {
            get;
            set;
        }

        public string Tee
        {
            get;
            set;
        }

        public string Cross
        {
            get;
            set;
        }

        public string TakeOff
        {
            get;
            set;
        }

        public string Transition
        {
            get;
            set;
        }

        public string TYDF
        {
            get;
            set;
        }

        public Fitting()
        {
            this.Elbow = "";
            this.Tee = "";
            this.Cross = "";
            this.TakeOff = "";
            this.Transition = "";
            this.TYDF = "";
        }
    }

    /// <summary>
    /// The constructor creates two separate Fitting objects, so editing RectFitting.Elbow leaves
    /// RoundFitting.Elbow empty. The setters are public, though, so a caller can assign one
    /// instance to both properties and make them share changes.
    /// </summary>
    public class DuctFittingSet
    {
        public Fitting RectFitting
        {
            get;
            set;
        }

        public Fitting RoundFitting
        {
            get;
            set;
        }

        public DuctFittingSet()
        {
            this.RectFitting = new Fitting();
            this.RoundFitting = new Fitting();
        }
    }
}
