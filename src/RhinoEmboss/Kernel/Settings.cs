/*
 * Keeps the plug-in's remembered user choices in static fields, each one mirrored to storage
 * through Register.SaveOnCu and Register.LoadOnCu. Every property setter updates its field and
 * immediately writes the value as text under a resource key; getters only read the field.
 * LoadSettings must run first to fill the fields from storage, since until then they hold their
 * type defaults. Missing or unparsable stored values load as 0, false, or the enum member with
 * value 0.
 */
using Rhino;
using RhinoEmboss.Kernel.Tools;

namespace RhinoEmboss.Kernel
{
    public static class Settings
    {
        private static double _lastMeshThickness;
        private static double _lastZDistance;
        private static double _lastX;
        private static double _lastY;
        private static int _lastFactorResolution;
        private static ProjectPosition _lastProjectPosition;
        private static ProjectCapType _lastCapType;
        private static OpenGL.MaterialName _lastMaterialName;
        private static bool _lastDeleteBase;
        private static bool _generateNURBSCurve;
        private static bool _showBoundingBox;
        private static bool _visualAssistant;

        public static bool ShowBoundingBox
        {
            get { return _showBoundingBox; }
            set
            {
                _showBoundingBox = value;
                // Each assignment writes to storage at once, even when the value is unchanged.
                SaveOnCu(Resources.StringResources.bShowBoundingBox, value);
            }
        }

        public static double LastMeshThickness
        {
            get { return _lastMeshThickness; }
            set
            {
                _lastMeshThickness = value;
                SaveOnCu(Resources.StringResources.fLastMeshThickness, value);
            }
        }

        public static double LastZDistance
        {
            get { return _lastZDistance; }
            set
            {
                _lastZDistance = value;
                SaveOnCu(Resources.StringResources.fLastZDistance, value);
            }
        }

        public static double LastX
        {
            get { return _lastX; }
            set
            {
                _lastX = value;
                // LastX and LastY are saved under the fXMaxSize and fYMaxSize keys, and
                // LoadSettings reads those same keys; renaming one side alone would lose the
                // value.
                SaveOnCu(Resources.StringResources.fXMaxSize, value);
            }
        }

        public static double LastY
        {
            get { return _lastY; }
            set
            {
                _lastY = value;
                SaveOnCu(Resources.StringResources.fYMaxSize, value);
            }
        }

        public static bool GenerateNURBS
        {
            get { return _generateNURBSCurve; }
            set
            {
                _generateNURBSCurve = value;
                SaveOnCu(Resources.StringResources.bGenerateNURBSCurve, value);
            }
        }

        public static bool VisualAssistant
        {
            get { return _visualAssistant; }
            set
            {
                _visualAssistant = value;
                SaveOnCu(Resources.StringResources.bVisualAssistant, value);
            }
        }

        public static int LastFactorResolution
        {
            get { return _lastFactorResolution; }
            set
            {
                _lastFactorResolution = value;
                // Written as an int's text and read back with LoadInt, so the two stay in the same
                // format.
                SaveOnCu(Resources.StringResources.fLastFactorResolution, value);
            }
        }

        public static ProjectPosition LastProjectPosition
        {
            get { return _lastProjectPosition; }
            set
            {
                _lastProjectPosition = value;
                // Enums are stored as their integer value, not their name, so renumbering
                // ProjectPosition changes what saved settings load as.
                SaveOnCu(Resources.StringResources.iLastProjectPosition, (int) value);
            }
        }

        public static ProjectCapType LastCapType
        {
            get { return _lastCapType; }
            set
            {
                _lastCapType = value;
                // As with LastProjectPosition, only the number is stored; any stored integer casts
                // back, even one with no named member.
                SaveOnCu(Resources.StringResources.iLastCapType, (int) value);
            }
        }

        public static OpenGL.MaterialName LastMaterialName
        {
            get { return _lastMaterialName; }
            set
            {
                _lastMaterialName = value;
                // Stored as the integer value of OpenGL.MaterialName, read back by LoadInt and
                // cast in LoadSettings.
                SaveOnCu(Resources.StringResources.iLastMaterial,
                         (int) value);
            }
        }

        public static bool LastDeleteBase
        {
            get { return _lastDeleteBase; }
            set
            {
                _lastDeleteBase = value;
                SaveOnCu(Resources.StringResources.bLastDeleteBase, value);
            }
        }
        private static double Load(string key)
        {
            // If the stored text does not parse, including when it is null, TryParse returns false
            // and sets res to 0, so the caller gets 0; for example, a missing thickness key loads
            // as 0.
            string strValue = Register.LoadOnCu(key);
            double res = 1.0;
            double.TryParse(strValue, out res);
            return res;
        }

        private static int LoadInt(string key)
        {
            string strValue = Register.LoadOnCu(key);
            int res = 1;
            // As in Load, a failed parse leaves res at 0, which the enum casts in LoadSettings
            // turn into their 0-valued member.
            int.TryParse(strValue, out res);
            return res;
        }

        private static bool LoadBool(string key)
        {
            string strValue = Register.LoadOnCu(key);
            bool res;
            // Any text other than True or False, compared without regard to case, loads as false.
            bool.TryParse(strValue, out res);
            return res;
        }

        /// <summary>
        /// Stores value.ToString(): doubles in the current culture's format, booleans as True or
        /// False. Numbers round-trip while the culture stays the same,
        /// because Load parses with it too.
        /// </summary>
        private static void SaveOnCu(string key, object value)
        {
            Register.SaveOnCu(key, value.ToString());
        }
        internal static void LoadSettings()
        {
            // Fields are assigned directly rather than through the setters, so loading does not
            // write every value straight back to storage.
            _showBoundingBox = LoadBool(Resources.StringResources.bShowBoundingBox);
            _lastMeshThickness = Load(Resources.StringResources.fLastMeshThickness);
            _lastZDistance = Load(Resources.StringResources.fLastZDistance);
            _lastX = Load(Resources.StringResources.fXMaxSize);
            _lastY = Load(Resources.StringResources.fYMaxSize);
            // The resolution factor is read with LoadInt to match the int its setter saves.
            _lastFactorResolution = LoadInt(Resources.StringResources.fLastFactorResolution);
            _lastProjectPosition =
                (ProjectPosition) LoadInt(Resources.StringResources.iLastProjectPosition);
            _lastCapType = (ProjectCapType) LoadInt(Resources.StringResources.iLastCapType);
            _lastMaterialName =
                (OpenGL.MaterialName) LoadInt(Resources.StringResources.iLastMaterial);
            _lastDeleteBase = LoadBool(Resources.StringResources.bLastDeleteBase);
            // Booleans are read with LoadBool, matching the True or False text their setters
            // store.
            _generateNURBSCurve = LoadBool(Resources.StringResources.bGenerateNURBSCurve);
            _visualAssistant = LoadBool(Resources.StringResources.bVisualAssistant);
        }
    }
}
