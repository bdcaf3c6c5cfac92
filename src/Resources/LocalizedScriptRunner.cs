using Rhino;

namespace Resources
{
    internal class LocalizedScriptRunner
    {
        public static bool RunLocalizedScript(string featureName = null)
        {
            string rhinoScript;
            var languageId = Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier;

            if (!string.IsNullOrEmpty(featureName))
            {
                switch (languageId)
                {
                    case 1034:
                        rhinoScript = "﻿_-RunScript (\"Necesito registrar " + featureName + "\")";
                        break;
                    case 3082:
                        rhinoScript = "﻿_-RunScript (\"Necesito registrar " + featureName + "\")";
                        break;
                    case 1041:
                        rhinoScript = "﻿_-RunScript (\"日本語" + featureName + "\")";
                        break;
                    case 1031:
                        rhinoScript = "﻿_-RunScript (\"德語: " + featureName + "\")";
                        break;
                    case 1040:
                        rhinoScript = "﻿_-RunScript (\"意大利语: " + featureName + "\")";
                        break;
                    case 1036:
                        rhinoScript = "﻿_-RunScript (\"法語: " + featureName + "\")";
                        break;
                    case 1042:
                        rhinoScript = "﻿_-RunScript (\"韩国语: " + featureName + "\")";
                        break;
                    case 1029:
                        rhinoScript = "﻿_-RunScript (\"Čeština: " + featureName + "\")";
                        break;
                    case 2052:
                        rhinoScript = "﻿_-RunScript (\"中文: " + featureName + "\")";
                        break;
                    case 1028:
                        rhinoScript = "﻿_-RunScript (\"中文: " + featureName + "\")";
                        break;
                    default:
                        rhinoScript = "﻿_-RunScript (\"English: I need to register " + featureName + "\")";
                        break;
                }
            }
            else
            {
                switch (languageId)
                {
                    case 1034:
                        rhinoScript = "﻿_-RunScript (\"Necesito registrar Emboss\")";
                        break;
                    case 3082:
                        rhinoScript = "﻿_-RunScript (\"Necesito registrar Emboss\")";
                        break;
                    case 1041:
                        rhinoScript = "﻿_-RunScript (\"日本語: Embossを登録する必要があります\")";
                        break;
                    case 1031:
                        rhinoScript = "﻿_-RunScript (\"德語: 我需要注册Emboss\")";
                        break;
                    case 1040:
                        rhinoScript = "﻿_-RunScript (\"意大利语: 我需要注册Emboss\")";
                        break;
                    case 1036:
                        rhinoScript = "﻿_-RunScript (\"法語: 我需要注册Emboss\")";
                        break;
                    case 1042:
                        rhinoScript = "﻿_-RunScript (\"韩国语: Emboss 등록이 필요합니다 \")";
                        break;
                    case 1029:
                        rhinoScript = "﻿_-RunScript (\"Čeština: Potřebuji zaregistrovat Emboss\")";
                        break;
                    case 2052:
                        rhinoScript = "﻿_-RunScript (\"中文: 我需要注册Emboss\")";
                        break;
                    case 1028:
                        rhinoScript = "﻿_-RunScript (\"中文: 我需要注册Emboss\")";
                        break;
                    default:
                        rhinoScript = "﻿_-RunScript (\"English: I need to register Emboss\")";
                        break;
                }
            }

            RhinoApp.RunScript(rhinoScript, false);

            return true;
        }
    }
}
