/*
 * Holds the plugin's license state: it reads owner details and stored keys through
 * Register.LoadOnCu, checks the keys with a QlmLicense product definition, and exposes the outcome
 * as flags and a LicenseProblems value. The query members IsValid, IsEvaluation, IsExpired,
 * IsNeededToBeActivate and the LicenseProblem getter each run CheckLicense first. CheckLicense
 * calls the private LicenseIsCorrect, which rewrites the shared fields m_isValid, m_isEvaluation,
 * m_bIsExpired, nRemainingDays and m_LicenseProblem. ActivateLicense and ReleaseLicense go through
 * the same library instance and store or clear the computer key. The static country helpers
 * convert between two-letter codes and Constants names.
 */
using System;
using System.Windows.Forms;
using RhinoEmboss.Kernel.Tools;
using QlmLicenseLib;

namespace RhinoEmboss.Kernel.License
{
    /// <summary>
    /// Contains methods for validating Plugin license.
    /// </summary>
    public class License
    {
        private const string productKey = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXXX";
        /// <summary>
        /// The one library instance for the plugin product, configured in the constructor. Every
        /// plugin-key validation, activation and release in this class goes through it. Features,
        /// DaysLeft and LicenseType are read from it after ValidateLicenseEx has run.
        /// </summary>
        private readonly QlmLicense m_QlmLicense = null;

        /// <summary>
        /// Set to true when the status carries the demo flag and to false when it carries the
        /// permanent flag. Any other outcome leaves it unchanged, so it can still hold the result
        /// of an earlier check.
        /// </summary>
        private bool m_isEvaluation = false;
        /// <summary>
        /// Becomes true only in IsValid, when the plugin key fails and the second product check in
        /// LicenseRhinoIsCorrect succeeds. Nothing in this class sets it back to false.
        /// </summary>
        private bool m_IsUsingRhinoGoldLicense = false;
        /// <summary>
        /// Raised only by SetZooLicense. Within this class it is read only through IsZooLicense.
        /// </summary>
        private bool m_isZooLicense = false;

        /// <summary>
        /// The last problem recorded by CheckLicense or LicenseIsCorrect. It starts as LicenseOk,
        /// and no path here sets it back to LicenseOk, so after a successful check it keeps
        /// whatever value it held before.
        /// </summary>
        private LicenseProblems m_LicenseProblem = LicenseProblems.LicenseOk;
        /// <summary>
        /// Output of the last CheckLicense. LicenseIsCorrect clears it on entry and sets it only
        /// when a valid key has LicenseType Activation.
        /// </summary>
        private bool m_IsNeededToBeActivate = false;

        /// <summary>
        /// Stored encrypted under Utilities.sKeyWord6. It is the first key LicenseIsCorrect tries,
        /// because CheckLicense passes it into the strProductKey slot.
        /// </summary>
        private string m_ComputerKey;
        /// <summary>
        /// Stored encrypted under Utilities.sKeyWord5. It is used when m_ComputerKey is empty, and
        /// it is the key sent for activation and release.
        /// </summary>
        private string m_productKey;
        /// <summary>
        /// Starts as Environment.MachineName. It is passed as the machine id to every validate,
        /// activate and release call, and it is never written to the registry.
        /// </summary>
        private string m_MachineID;

        /// <summary>
        /// Result of the last validation. IsValid can raise it through the fallback check, but the
        /// next CheckLicense overwrites it again.
        /// </summary>
        private bool m_isValid = false;
        /// <summary>
        /// Starts true and is cleared only when a demo key is found unexpired. A permanent key
        /// never resets it, so on a fresh instance CheckLicense reports LicenseExpired for any
        /// failure that is not an activation case.
        /// </summary>
        private bool m_bIsExpired = true;

        /// <summary>
        /// Raw response text from the last ValidateLicenseEx made through CheckLicense;
        /// CheckLicense returns it on every path.
        /// </summary>
        private string m_sLicensingResponse;
        /// <summary>
        /// Stays -1 until a demo key is found unexpired, then holds DaysLeft. Later checks with
        /// other key types do not reset it.
        /// </summary>
        private int nRemainingDays = -1;

        //Fields of License owner
        private string m_sCompany;
        /// <summary>
        /// The owner fields below are filled by LoadRegister and written back one by one by their
        /// property setters.
        /// </summary>
        string m_sUserName;
        string m_sCountry;
        string m_sEmail;
        string m_sPhone;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public License()
        {
            // Creates the shared instance. DefineProduct and the settings that follow must be in
            // place before LoadRegister and any check uses it.
            m_QlmLicense = new QlmLicense();
            bool bResult;
            // Describes the plugin product (id 15, version 1.0, the plugin name and a license file
            // name). Every later ValidateLicenseEx on m_QlmLicense runs against this definition.
            bResult = m_QlmLicense.DefineProduct(15,                                    // Product id
                                                "BEK27",                                // Default publisher regcode    Plugin 15 (1st Step)
                                                1,                                     // Major version
                                                0,                                      // Minor version
                                                RhinoEmboss.Kernel.Constants.PluginName,   // Product name
                                                "EnvoltantBesiers");                         // License file
            // The public key, version string and communication key are set once here. They stay on
            // the same instance for all later validation, activation and release calls made
            // through m_QlmLicense.
            m_QlmLicense.PublicKey = "2154F0CB-3E0A96D8-4B9327D2-44DA4E24-C100F67D-8B509043-CEDB7165-292D8273-BC69C3C6-70BD9F00";
            m_QlmLicense.Version = "1.6";
            m_QlmLicense.CommunicationEncryptionKey = "RhinoEmboss";

            // No key has been checked yet, so the instance starts out as not evaluation until
            // LicenseIsCorrect sees a demo or permanent status.
            m_isEvaluation = false;
            // Default machine id. The MachineID setter or SetZooLicense can replace it before a
            // check.
            m_MachineID = System.Environment.MachineName;
            // Runs last because it may call SetBetaProductKey, which writes through the ProductKey
            // setter and so needs the rest of construction done.
            LoadRegister();
        }

        /// <summary>
        /// Name of user in register data.
        /// </summary>
        public string UserName
        {
            // Returns the value loaded in LoadRegister or the last one assigned; reading it does
            // not touch the registry.
            get { return m_sUserName; }
            set
            {
                // Each assignment is written at once, as plain text, under Utilities.sKeyWord1,
                // the entry LoadRegister reads back into m_sUserName.
                m_sUserName = value;
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord1, m_sUserName);
            }
         }

        /// <summary>
        /// Name of company in register data.
        /// </summary>
        public string Company
        {
            // Holds the value loaded from Utilities.sKeyWord0 or the last one assigned.
            get { return m_sCompany; }
            set
            {
                // Saved at once under Utilities.sKeyWord0, so the next instance's LoadRegister
                // picks it up.
                m_sCompany = value;
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord0, m_sCompany);
            }
        }

        /// <summary>
        /// E-Mail of user in register data.
        /// </summary>
        public string Email
        {
            // Read by ActivateLicense, which passes it both as the admin email and as the customer
            // email.
            get { return m_sEmail; }
            set
            {
                // Saved at once under Utilities.sKeyWord2, without encryption.
                m_sEmail = value;
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord2, m_sEmail);
            }
        }

        /// <summary>
        /// User phone in register data.
        /// </summary>
        public string Phone
        {
            // Holds the value loaded from Utilities.sKeyWord3 or the last one assigned.
            get { return m_sPhone; }
            set
            {
                // Saved at once under Utilities.sKeyWord3, without encryption.
                m_sPhone = value;
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord3, m_sPhone);
            }
        }

        /// <summary>
        /// Country in register data.
        /// </summary>
        public string Country
        {
            // Holds whatever text was stored; GetCountryName and GetCountryCode convert between
            // code and name, but this property does neither.
            get { return m_sCountry; }
            set
            {
                // Saved at once under Utilities.sKeyWord4, without encryption.
                m_sCountry = value;
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord4, m_sCountry);
            }
        }

        /// <summary>
        /// Licence activation key.
        /// </summary>
        public string ProductKey
        {
            // The decrypted key held in memory. It is what ActivateLicense and ReleaseLicense send
            // to the library.
            get { return m_productKey; }
            set
            {
                // Setting the key does not validate it. The next query that calls CheckLicense
                // picks up the new value.
                m_productKey = value;
                // Unlike the owner fields, the key is encrypted before it is stored. LoadRegister
                // applies Encryption.Decrypt to the same entry.
                string encoded = Encryption.Encrypt(m_productKey);
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord5, encoded);
            }
        }

        /// <summary>
        /// Computer (for network licenses) supplies a network license manager with specific computer data to lock license.
        /// </summary>
        public string MachineID
        {
            // Used only in memory, as the machine id for validation, activation and release.
            get { return m_MachineID; }
            // Not saved to the registry, so after a restart the constructor's MachineName default
            // applies again.
            set { m_MachineID = value; }
        }

        /// <summary>
        /// Computer key for network licenses.
        /// </summary>
        public string ComputerKey
        {
            // Empty or null means no activated computer key. IsEmpty and ActivateLicense test for
            // that.
            get { return m_ComputerKey; }
            set 
            { 
                // Assigned after a successful activation and cleared to string.Empty on release,
                // so the stored entry tracks the activation state.
                m_ComputerKey = value;
                // Encrypted before saving under Utilities.sKeyWord6. Clearing it stores the
                // encrypted form of the empty string, not a deleted entry.
                string encoded = Encryption.Encrypt(m_ComputerKey);
                bool bOk = Register.SaveOnCu(Utilities.sKeyWord6, encoded);
            }
        }

        /// <summary>
        /// Licencing issues.
        /// </summary>
        public LicenseProblems LicenseProblem
        {
            // Reading this property runs a full validation, so each read calls ValidateLicenseEx
            // and can change m_isValid and the other status fields.
            get
            {
                // The returned text is not used. The call runs only for its side effect on
                // m_LicenseProblem.
                string strOk = CheckLicense();
                return m_LicenseProblem;
            }

            // A value set here is overwritten by the next read whenever CheckLicense or
            // LicenseIsCorrect records a problem. It survives only when the key checks out as
            // valid.
            set
            {
                m_LicenseProblem = value;
            }
        }

        /// <summary>
        /// True once IsValid has accepted the instance through LicenseRhinoIsCorrect instead of the
        /// plugin key.
        /// </summary>
        public bool IsUsingRhinoGoldLicense
        {
            get { return m_IsUsingRhinoGoldLicense; }
        }

        /// <summary>
        /// True after SetZooLicense, whatever that check returned.
        /// </summary>
        public bool IsZooLicense
        {
            get { return m_isZooLicense; }
        }

        /// <summary>
        /// Checks whether required license is commercial. 
        /// </summary>
        /// <returns> True if required license is commercial, false otherwise.</returns>
        public bool IsCommercial()
        {
            // Reads Features left by the last validation and does not validate again. The
            // comparison is exact equality, so a Features value of 3 matches none of IsCommercial,
            // IsEducational, IsLabSchool or IsNotForResale.
            return m_QlmLicense.Features == 1;
        }

        /// <summary>
        /// Checks whether required license is educational. 
        /// </summary>
        /// <returns> True if required license is educational, false otherwise.</returns>
        public bool IsEducational()
        {
            // Exact match on Features == 2, using the state left by the last check.
            return m_QlmLicense.Features == 2;
        }

        /// <summary>
        /// Checks for license type 'School license': 
        /// Unlimited usage on all machines at schools labs.
        /// </summary>
        /// <returns> True if required license is a 'Lab School' license, false otherwise.</returns>
        public bool IsLabSchool()
        {
            // Exact match on Features == 4, using the state left by the last check.
            return m_QlmLicense.Features == 4;
        }

        /// <summary>
        /// Checks for license type 'Not for resales licenses': used for OEM
        /// </summary>
        /// <returns> True if required license is a 'Not for resale' license, false otherwise.</returns>
        public bool IsNotForResale()
        {
            // Exact match on Features == 8, using the state left by the last check.
            return m_QlmLicense.Features == 8;
        }

        /// <summary>
        /// Set a provisional license product key, because payments is not operative yet and no old users has their own keys.
        /// </summary>
        public void SetBetaProductKey()
        {
            // Goes through the ProductKey setter, so the key is encrypted and saved as well as
            // kept in m_productKey. LoadRegister and ActivateLicense call this when no product key
            // is available.
            ProductKey = @"BEKV1-AOW00-8WG5Q-CDQSU-34VY0-ZNHAR-3HEX1-8Y5MP-J3KJT";
        }

        /// <summary>
        /// Set a Zoo license computer and product key.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <param name="computerKey">The computer key.</param>
        /// <param name="machineID">The machine ID.</param>
        public void SetZooLicense(string productKey, string computerKey, string machineID) 
        {
            // The fields are assigned directly, not through the setters. Nothing is written to the
            // registry, and the values last only for this instance.
            m_isZooLicense = true;
            m_productKey = productKey;
            m_ComputerKey = computerKey;
            m_MachineID = machineID;
            // Validates at once with the supplied keys and machine id. m_isValid and
            // m_LicenseProblem show the outcome; the returned text is not used.
            string strOk = CheckLicense();
        }

        /// <summary>
        /// Checks whether required license is correct. 
        /// </summary>
        /// <returns> True if required license is correct, false otherwise.</returns>
        public bool IsValid()
        {
            // CheckLicense first resets m_isValid from the plugin key. The fallback below runs on
            // every call where that fails, not just the first.
            string strOk = CheckLicense();
            if (!m_isValid)
            {
                // Fallback to the second product definition in LicenseRhinoIsCorrect. It can show
                // an error message box if reading or validating throws.
                m_isValid = LicenseRhinoIsCorrect();
                if (m_isValid)
                {
                    // Records that acceptance came from the fallback. IsUsingRhinoGoldLicense
                    // reads this flag, and it stays set for the life of the instance.
                    m_IsUsingRhinoGoldLicense = true;
                }
            }
            return m_isValid;
        }

        /// <summary>
        /// Checks whether required license is an Evaluation Version. 
        /// </summary>
        /// <returns> True if required license is an Evaluation Version, false otherwise.</returns>
        public bool IsEvaluation()
        {
            // Validates again first. m_isEvaluation changes only when the status carries the demo
            // or permanent flag, so an invalid key leaves the previous answer in place.
            string strOk = CheckLicense();
            return m_isEvaluation;
        }

        /// <summary>
        /// Checks wether license has reached his usage limit or it's time has been expired.
        /// </summary>
        /// <returns> True if trial period has been expired, false otherwise.</returns>
        public bool IsExpired()
        {
            // Validates again first. The field starts true, so an instance that has never seen an
            // unexpired demo key reports expired.
            string strOk = CheckLicense();
            return m_bIsExpired;
        }

        /// <summary>
        /// Checks whether license has to be activated.
        /// </summary>
        /// <returns> True if license needs to be activated, false otherwise.</returns>
        public bool IsNeededToBeActivate()
        {
            // Validates again first. The answer is true only when a key that would otherwise be
            // valid has LicenseType Activation.
            string strOk = CheckLicense();
            return m_IsNeededToBeActivate;
        }

        /// <summary>
        /// Shows number of days left for trial period license.
        /// </summary>
        /// <returns> Number of days left for trayl license, -1 otherwise.</returns>
        public int RemainingDays()
        {
            // Does not validate. It returns the value cached by the last demo-key check, or -1 if
            // no unexpired demo key has been seen.
            return nRemainingDays;
        }

        /// <summary>
        /// Shows the country with the code given.
        /// </summary>
        /// <returns> A string with the country.</returns>
        public static string GetCountryName(string countryCode)
        {
            // Exact, case-sensitive match on the two-letter code. "es" or " ES" falls to default,
            // and so does a null argument, because a switch on a null string goes to default.
            switch (countryCode)
            {
                case "SM": return RhinoEmboss.Kernel.Constants.CountrySanMarino;
                case "SA": return RhinoEmboss.Kernel.Constants.CountrySaudiArabia;
                case "AF": return RhinoEmboss.Kernel.Constants.CountryAfghanistan;
                case "AL": return RhinoEmboss.Kernel.Constants.CountryAlbania;
                case "DE": return RhinoEmboss.Kernel.Constants.CountryGermany;
                case "AD": return RhinoEmboss.Kernel.Constants.CountryAndorra;
                case "AO": return RhinoEmboss.Kernel.Constants.CountryAngola;
                case "AI": return RhinoEmboss.Kernel.Constants.CountryAnguilla;
                case "AQ": return RhinoEmboss.Kernel.Constants.CountryAntarctica;
                case "AG": return RhinoEmboss.Kernel.Constants.CountryAntiguaAndBarbuda;
                case "AN": return RhinoEmboss.Kernel.Constants.CountryNetherlandsAntilles;
                case "BM": return RhinoEmboss.Kernel.Constants.CountryBermuda;
                case "GI": return RhinoEmboss.Kernel.Constants.CountryGibraltar;
                case "GQ": return RhinoEmboss.Kernel.Constants.CountryEquatorialGuinea;
                case "AR": return RhinoEmboss.Kernel.Constants.CountryArgentina;
                case "AM": return RhinoEmboss.Kernel.Constants.CountryArmenia;
                case "AW": return RhinoEmboss.Kernel.Constants.CountryAruba;
                case "AU": return RhinoEmboss.Kernel.Constants.CountryAustralia;
                case "AT": return RhinoEmboss.Kernel.Constants.CountryAustria;
                case "AZ": return RhinoEmboss.Kernel.Constants.CountryAzerbaijan;
                case "BS": return RhinoEmboss.Kernel.Constants.CountryBahamas;
                case "BH": return RhinoEmboss.Kernel.Constants.CountryBahrain;
                case "BD": return RhinoEmboss.Kernel.Constants.CountryBangladesh;
                case "BB": return RhinoEmboss.Kernel.Constants.CountryBarbados;
                case "BE": return RhinoEmboss.Kernel.Constants.CountryBelgium;
                case "BZ": return RhinoEmboss.Kernel.Constants.CountryBelize;
                case "BJ": return RhinoEmboss.Kernel.Constants.CountryBenin;
                case "BT": return RhinoEmboss.Kernel.Constants.CountryBhutan;
                case "BY": return RhinoEmboss.Kernel.Constants.CountryBelarus;
                case "MM": return RhinoEmboss.Kernel.Constants.CountryMyanmar;
                case "BO": return RhinoEmboss.Kernel.Constants.CountryBolivia;
                case "BA": return RhinoEmboss.Kernel.Constants.CountryBosniaAndHerzegovina;
                case "BW": return RhinoEmboss.Kernel.Constants.CountryBotswana;
                case "BR": return RhinoEmboss.Kernel.Constants.CountryBrazil;
                case "BN": return RhinoEmboss.Kernel.Constants.CountryBrunei;
                case "BG": return RhinoEmboss.Kernel.Constants.CountryBulgaria;
                case "BF": return RhinoEmboss.Kernel.Constants.CountryBurkinaFaso;
                case "BI": return RhinoEmboss.Kernel.Constants.CountryBurundi;
                case "BV": return RhinoEmboss.Kernel.Constants.CountryBouvetIsland;
                case "KY": return RhinoEmboss.Kernel.Constants.CountryCaymanIslands;
                case "CV": return RhinoEmboss.Kernel.Constants.CountryCapeVerde;
                case "KH": return RhinoEmboss.Kernel.Constants.CountryCambodia;
                case "CM": return RhinoEmboss.Kernel.Constants.CountryCameroon;
                case "CA": return RhinoEmboss.Kernel.Constants.CountryCanada;
                case "CF": return RhinoEmboss.Kernel.Constants.CountryCentralAfricanRepublic;
                case "TD": return RhinoEmboss.Kernel.Constants.CountryChad;
                case "CZ": return RhinoEmboss.Kernel.Constants.CountryCzechRepublic;
                case "CL": return RhinoEmboss.Kernel.Constants.CountryChile;
                case "CN": return RhinoEmboss.Kernel.Constants.CountryChina;
                case "CY": return RhinoEmboss.Kernel.Constants.CountryCyprus;
                case "CX": return RhinoEmboss.Kernel.Constants.CountryChristmasIsland;
                case "VA": return RhinoEmboss.Kernel.Constants.CountryVaticanCityState;
                case "CC": return RhinoEmboss.Kernel.Constants.CountryCocosKeelingIslands;
                case "CO": return RhinoEmboss.Kernel.Constants.CountryColombia;
                case "KM": return RhinoEmboss.Kernel.Constants.CountryComoros;
                case "CD": return RhinoEmboss.Kernel.Constants.CountryCongoRepublic;
                case "CG": return RhinoEmboss.Kernel.Constants.CountryCongoDemocraticRepublic;
                case "CK": return RhinoEmboss.Kernel.Constants.CountryCookIslands;
                case "KP": return RhinoEmboss.Kernel.Constants.CountryNorthKorea;
                case "KR": return RhinoEmboss.Kernel.Constants.CountrySouthKorea;
                case "CI": return RhinoEmboss.Kernel.Constants.CountryIvoryCoast;
                case "HR": return RhinoEmboss.Kernel.Constants.CountryCroatia;
                case "CU": return RhinoEmboss.Kernel.Constants.CountryCuba;
                case "DK": return RhinoEmboss.Kernel.Constants.CountryDenmark;
                case "DJ": return RhinoEmboss.Kernel.Constants.CountryDjibouti;
                case "DM": return RhinoEmboss.Kernel.Constants.CountryDominica;
                case "DO": return RhinoEmboss.Kernel.Constants.CountryDominicanRepublic;
                case "EC": return RhinoEmboss.Kernel.Constants.CountryEcuador;
                case "EG": return RhinoEmboss.Kernel.Constants.CountryEgypt;
                case "SV": return RhinoEmboss.Kernel.Constants.CountryElSalvador;
                case "AE": return RhinoEmboss.Kernel.Constants.CountryUnitedArabEmirates;
                case "ER": return RhinoEmboss.Kernel.Constants.CountryEritrea;
                case "SK": return RhinoEmboss.Kernel.Constants.CountrySlovakia;
                case "SI": return RhinoEmboss.Kernel.Constants.CountrySlovenia;
                case "ES": return RhinoEmboss.Kernel.Constants.CountrySpain;
                case "ET": return RhinoEmboss.Kernel.Constants.CountryEthiopia;
                case "PH": return RhinoEmboss.Kernel.Constants.CountryPhilippines;
                case "FI": return RhinoEmboss.Kernel.Constants.CountryFinland;
                case "FJ": return RhinoEmboss.Kernel.Constants.CountryFiji;
                case "FR": return RhinoEmboss.Kernel.Constants.CountryFrance;
                case "GA": return RhinoEmboss.Kernel.Constants.CountryGabon;
                case "GM": return RhinoEmboss.Kernel.Constants.CountryGambia;
                case "GE": return RhinoEmboss.Kernel.Constants.CountryGeorgia;
                case "GS": return RhinoEmboss.Kernel.Constants.CountrySouthGeorgiaAndTheSandwichIslands;
                case "GH": return RhinoEmboss.Kernel.Constants.CountryGhana;
                case "GD": return RhinoEmboss.Kernel.Constants.CountryGrenada;
                case "GR": return RhinoEmboss.Kernel.Constants.CountryGreece;
                case "GL": return RhinoEmboss.Kernel.Constants.CountryGreenland;
                case "GP": return RhinoEmboss.Kernel.Constants.CountryGuadeloupe;
                case "GU": return RhinoEmboss.Kernel.Constants.CountryGuam;
                case "GT": return RhinoEmboss.Kernel.Constants.CountryGuatemala;
                case "GY": return RhinoEmboss.Kernel.Constants.CountryGuiana;
                case "GF": return RhinoEmboss.Kernel.Constants.CountryFrenchGuiana;
                case "GG": return RhinoEmboss.Kernel.Constants.CountryGuernsey;
                case "GN": return RhinoEmboss.Kernel.Constants.CountryGuinea;
                case "GW": return RhinoEmboss.Kernel.Constants.CountryGuineaBissau;
                case "GB": return RhinoEmboss.Kernel.Constants.CountryUnitedKingdom;
                case "HT": return RhinoEmboss.Kernel.Constants.CountryHaiti;
                case "HM": return RhinoEmboss.Kernel.Constants.CountryHeardIslandAndMcDonaldIslands;
                case "HN": return RhinoEmboss.Kernel.Constants.CountryHonduras;
                case "HU": return RhinoEmboss.Kernel.Constants.CountryHungary;
                case "IN": return RhinoEmboss.Kernel.Constants.CountryIndia;
                case "ID": return RhinoEmboss.Kernel.Constants.CountryIndonesia;
                case "IQ": return RhinoEmboss.Kernel.Constants.CountryIraq;
                case "IR": return RhinoEmboss.Kernel.Constants.CountryIran;
                case "IE": return RhinoEmboss.Kernel.Constants.CountryIreland;
                case "IM": return RhinoEmboss.Kernel.Constants.CountryIsleOfMan;
                case "IS": return RhinoEmboss.Kernel.Constants.CountryIceland;
                case "FK": return RhinoEmboss.Kernel.Constants.CountryFalklandIslands;
                case "FO": return RhinoEmboss.Kernel.Constants.CountryFaroeIslands;
                case "SB": return RhinoEmboss.Kernel.Constants.CountrySolomonIslands;
                case "TC": return RhinoEmboss.Kernel.Constants.CountryTurksAndCaicosIslands;
                case "VG": return RhinoEmboss.Kernel.Constants.CountryVirginIslandsBritish;
                case "VI": return RhinoEmboss.Kernel.Constants.CountryVirginIslands;
                case "IL": return RhinoEmboss.Kernel.Constants.CountryIsrael;
                case "IT": return RhinoEmboss.Kernel.Constants.CountryItaly;
                case "JM": return RhinoEmboss.Kernel.Constants.CountryJamaica;
                case "JP": return RhinoEmboss.Kernel.Constants.CountryJapan;
                case "JE": return RhinoEmboss.Kernel.Constants.CountryJersey;
                case "JO": return RhinoEmboss.Kernel.Constants.CountryJordan;
                case "KZ": return RhinoEmboss.Kernel.Constants.CountryKazakhstan;
                case "KE": return RhinoEmboss.Kernel.Constants.CountryKenya;
                case "KG": return RhinoEmboss.Kernel.Constants.CountryKyrgyzstan;
                case "KI": return RhinoEmboss.Kernel.Constants.CountryKiribati;
                case "KW": return RhinoEmboss.Kernel.Constants.CountryKuwait;
                case "LA": return RhinoEmboss.Kernel.Constants.CountryLaos;
                case "LS": return RhinoEmboss.Kernel.Constants.CountryLesotho;
                case "LV": return RhinoEmboss.Kernel.Constants.CountryLatvia;
                case "LB": return RhinoEmboss.Kernel.Constants.CountryLebanon;
                case "LR": return RhinoEmboss.Kernel.Constants.CountryLiberia;
                case "LY": return RhinoEmboss.Kernel.Constants.CountryLibya;
                case "LI": return RhinoEmboss.Kernel.Constants.CountryLiechtenstein;
                case "LT": return RhinoEmboss.Kernel.Constants.CountryLithuania;
                case "LU": return RhinoEmboss.Kernel.Constants.CountryLuxembourg;
                case "MO": return RhinoEmboss.Kernel.Constants.CountryMacao;
                case "MK": return RhinoEmboss.Kernel.Constants.CountryMacedonia;
                case "MG": return RhinoEmboss.Kernel.Constants.CountryMadagascar;
                case "FX": return RhinoEmboss.Kernel.Constants.CountryFXMetropolitanFrance;
                case "MY": return RhinoEmboss.Kernel.Constants.CountryMalaysia;
                case "MW": return RhinoEmboss.Kernel.Constants.CountryMalawi;
                case "MV": return RhinoEmboss.Kernel.Constants.CountryMaldives;
                case "ML": return RhinoEmboss.Kernel.Constants.CountryMali;
                case "MT": return RhinoEmboss.Kernel.Constants.CountryMalta;
                case "MA": return RhinoEmboss.Kernel.Constants.CountryMorocco;
                case "MQ": return RhinoEmboss.Kernel.Constants.CountryMartinique;
                case "MU": return RhinoEmboss.Kernel.Constants.CountryMauritius;
                case "MR": return RhinoEmboss.Kernel.Constants.CountryMauritania;
                case "FM": return RhinoEmboss.Kernel.Constants.CountryMicronesia;
                case "MD": return RhinoEmboss.Kernel.Constants.CountryMoldova;
                case "MC": return RhinoEmboss.Kernel.Constants.CountryMonaco;
                case "MN": return RhinoEmboss.Kernel.Constants.CountryMongolia;
                case "ME": return RhinoEmboss.Kernel.Constants.CountryMontenegro;
                case "MS": return RhinoEmboss.Kernel.Constants.CountryMontserrat;
                case "MZ": return RhinoEmboss.Kernel.Constants.CountryMozambique;
                case "MX": return RhinoEmboss.Kernel.Constants.CountryMexico;
                case "MH": return RhinoEmboss.Kernel.Constants.CountryMarshallIslands;
                case "MI": return RhinoEmboss.Kernel.Constants.CountryMidwayIslands;
                case "UM": return RhinoEmboss.Kernel.Constants.CountryUsSmallOutlyingIslands;
                case "MP": return RhinoEmboss.Kernel.Constants.CountryNorthernMarianaIslands;
                case "NP": return RhinoEmboss.Kernel.Constants.CountryNepal;
                case "NR": return RhinoEmboss.Kernel.Constants.CountryNauru;
                case "NA": return RhinoEmboss.Kernel.Constants.CountryNamibia;
                case "NI": return RhinoEmboss.Kernel.Constants.CountryNicaragua;
                case "NE": return RhinoEmboss.Kernel.Constants.CountryNiger;
                case "NG": return RhinoEmboss.Kernel.Constants.CountryNigeria;
                case "NU": return RhinoEmboss.Kernel.Constants.CountryNiue;
                case "NF": return RhinoEmboss.Kernel.Constants.CountryNorfolkIsland;
                case "NO": return RhinoEmboss.Kernel.Constants.CountryNorway;
                case "NC": return RhinoEmboss.Kernel.Constants.CountryNewCaledonia;
                case "TP": return RhinoEmboss.Kernel.Constants.CountryEastTimor;
                case "NT": return RhinoEmboss.Kernel.Constants.CountryNeutralZoneBetweenSaudiArabiaAndIraq;
                case "NH": return RhinoEmboss.Kernel.Constants.CountryNewHebrides;
                case "NZ": return RhinoEmboss.Kernel.Constants.CountryNewZealand;
                case "OM": return RhinoEmboss.Kernel.Constants.CountryOman;
                case "NL": return RhinoEmboss.Kernel.Constants.CountryNetherlands;
                case "PK": return RhinoEmboss.Kernel.Constants.CountryPakistan;
                case "PW": return RhinoEmboss.Kernel.Constants.CountryPalau;
                case "PS": return RhinoEmboss.Kernel.Constants.CountryPalestine;
                case "PA": return RhinoEmboss.Kernel.Constants.CountryPanama;
                case "PG": return RhinoEmboss.Kernel.Constants.CountryPapuaNewGuineaPng;
                case "PY": return RhinoEmboss.Kernel.Constants.CountryParaguay;
                case "PE": return RhinoEmboss.Kernel.Constants.CountryPeru;
                case "PN": return RhinoEmboss.Kernel.Constants.CountryPitcairn;
                case "PF": return RhinoEmboss.Kernel.Constants.CountryPolynesiaFrench;
                case "PL": return RhinoEmboss.Kernel.Constants.CountryPoland;
                case "PT": return RhinoEmboss.Kernel.Constants.CountryPortugal;
                case "PR": return RhinoEmboss.Kernel.Constants.CountryPuertoRico;
                case "QA": return RhinoEmboss.Kernel.Constants.CountryQatar;
                case "RE": return RhinoEmboss.Kernel.Constants.CountryReunion;
                case "RW": return RhinoEmboss.Kernel.Constants.CountryRwanda;
                case "RO": return RhinoEmboss.Kernel.Constants.CountryRomania;
                case "RU": return RhinoEmboss.Kernel.Constants.CountryRussia;
                case "SN": return RhinoEmboss.Kernel.Constants.CountrySenegal;
                case "RS": return RhinoEmboss.Kernel.Constants.CountrySerbia;
                case "SC": return RhinoEmboss.Kernel.Constants.CountrySeychelles;
                case "SL": return RhinoEmboss.Kernel.Constants.CountrySierraLeone;
                case "SG": return RhinoEmboss.Kernel.Constants.CountrySingapore;
                case "SY": return RhinoEmboss.Kernel.Constants.CountrySyria;
                case "SO": return RhinoEmboss.Kernel.Constants.CountrySomalia;
                case "LK": return RhinoEmboss.Kernel.Constants.CountrySriLanka;
                case "PM": return RhinoEmboss.Kernel.Constants.CountrySaintPierreAndMiquelon;
                case "SH": return RhinoEmboss.Kernel.Constants.CountrySaintHelena;
                case "PU": return RhinoEmboss.Kernel.Constants.CountryPacificIslands;
                case "KN": return RhinoEmboss.Kernel.Constants.CountrySaintKittsAndNevis;
                case "LC": return RhinoEmboss.Kernel.Constants.CountrySaintLuciaWest;
                case "VC": return RhinoEmboss.Kernel.Constants.CountrySaintVincentAndTheGrenadines;
                case "ZA": return RhinoEmboss.Kernel.Constants.CountrySouthAfrica;
                case "SD": return RhinoEmboss.Kernel.Constants.CountrySudanFormerly;
                case "SE": return RhinoEmboss.Kernel.Constants.CountrySweden;
                case "CH": return RhinoEmboss.Kernel.Constants.CountrySwitzerland;
                case "SR": return RhinoEmboss.Kernel.Constants.CountrySuriname;
                case "SJ": return RhinoEmboss.Kernel.Constants.CountrySvalbardAndJanMayenIslands;
                case "TH": return RhinoEmboss.Kernel.Constants.CountryThailand;
                case "TZ": return RhinoEmboss.Kernel.Constants.CountryTanzania;
                case "TJ": return RhinoEmboss.Kernel.Constants.CountryTajikistan;
                case "IO": return RhinoEmboss.Kernel.Constants.CountryBritishIndianOceanTerritory;
                case "TF": return RhinoEmboss.Kernel.Constants.CountryFrenchSouthernAndAntarcticLands;
                case "TG": return RhinoEmboss.Kernel.Constants.CountryTogo;
                case "TK": return RhinoEmboss.Kernel.Constants.CountryTokelau;
                case "TO": return RhinoEmboss.Kernel.Constants.CountryTonga;
                case "TT": return RhinoEmboss.Kernel.Constants.CountryTrinidadAndTobago;
                case "TN": return RhinoEmboss.Kernel.Constants.CountryTunisia;
                case "TL": return RhinoEmboss.Kernel.Constants.CountryPortugueseTimor;
                case "TM": return RhinoEmboss.Kernel.Constants.CountryTurkmenistan;
                case "TR": return RhinoEmboss.Kernel.Constants.CountryTurkey;
                case "TV": return RhinoEmboss.Kernel.Constants.CountryTuvalu;
                case "UA": return RhinoEmboss.Kernel.Constants.CountryUkraine;
                case "UG": return RhinoEmboss.Kernel.Constants.CountryUganda;
                case "US": return RhinoEmboss.Kernel.Constants.CountryUnitedStates;
                case "UY": return RhinoEmboss.Kernel.Constants.CountryUruguay;
                case "UZ": return RhinoEmboss.Kernel.Constants.CountryUzbekistan;
                case "VU": return RhinoEmboss.Kernel.Constants.CountryVanatu;
                case "VE": return RhinoEmboss.Kernel.Constants.CountryVenezuela;
                case "VN": return RhinoEmboss.Kernel.Constants.CountryVietnam;
                case "WF": return RhinoEmboss.Kernel.Constants.CountryWallisAndFutunaIslands;
                case "WK": return RhinoEmboss.Kernel.Constants.CountryWakeIsland;
                case "WS": return RhinoEmboss.Kernel.Constants.CountrySamoaSeparateState;
                case "YE": return RhinoEmboss.Kernel.Constants.CountryYemen;
                case "YD": return RhinoEmboss.Kernel.Constants.CountryYemenPeoplesDemocraticRepublic1978_1987;
                case "YU": return RhinoEmboss.Kernel.Constants.CountryYugoslaviaPrior1990;
                case "ZR": return RhinoEmboss.Kernel.Constants.CountryZaire;
                case "ZM": return RhinoEmboss.Kernel.Constants.CountryZambia;
                case "ZW": return RhinoEmboss.Kernel.Constants.CountryZimbabwe;
                // Unknown codes return string.Empty, not null. Keep this list in step with
                // GetCountryCode so a code added here also round-trips: "ES" gives CountrySpain
                // and CountrySpain gives "ES".
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Shows the country code with the own country string.
        /// </summary>
        /// <returns> Country code with the string give by parameter.</returns>
        public static string GetCountryCode(string countryName)
        {
            // The case labels are Constants members, so they must be compile-time constants with
            // distinct values. Two members holding the same text would not compile.
            switch (countryName)
            {
                case RhinoEmboss.Kernel.Constants.CountrySanMarino: return "SM";
                case RhinoEmboss.Kernel.Constants.CountrySaudiArabia: return "SA";
                case RhinoEmboss.Kernel.Constants.CountryAfghanistan: return "AF";
                case RhinoEmboss.Kernel.Constants.CountryAlbania: return "AL";
                case RhinoEmboss.Kernel.Constants.CountryGermany: return "DE";
                case RhinoEmboss.Kernel.Constants.CountryAndorra: return "AD";
                case RhinoEmboss.Kernel.Constants.CountryAngola: return "AO";
                case RhinoEmboss.Kernel.Constants.CountryAnguilla: return "AI";
                case RhinoEmboss.Kernel.Constants.CountryAntarctica: return "AQ";
                case RhinoEmboss.Kernel.Constants.CountryAntiguaAndBarbuda: return "AG";
                case RhinoEmboss.Kernel.Constants.CountryNetherlandsAntilles: return "AN";
                case RhinoEmboss.Kernel.Constants.CountryBermuda: return "BM";
                case RhinoEmboss.Kernel.Constants.CountryGibraltar: return "GI";
                case RhinoEmboss.Kernel.Constants.CountryEquatorialGuinea: return "GQ";
                case RhinoEmboss.Kernel.Constants.CountryArgentina: return "AR";
                case RhinoEmboss.Kernel.Constants.CountryArmenia: return "AM";
                case RhinoEmboss.Kernel.Constants.CountryAruba: return "AW";
                case RhinoEmboss.Kernel.Constants.CountryAustralia: return "AU";
                case RhinoEmboss.Kernel.Constants.CountryAustria: return "AT";
                case RhinoEmboss.Kernel.Constants.CountryAzerbaijan: return "AZ";
                case RhinoEmboss.Kernel.Constants.CountryBahamas: return "BS";
                case RhinoEmboss.Kernel.Constants.CountryBahrain: return "BH";
                case RhinoEmboss.Kernel.Constants.CountryBangladesh: return "BD";
                case RhinoEmboss.Kernel.Constants.CountryBarbados: return "BB";
                case RhinoEmboss.Kernel.Constants.CountryBelgium: return "BE";
                case RhinoEmboss.Kernel.Constants.CountryBelize: return "BZ";
                case RhinoEmboss.Kernel.Constants.CountryBenin: return "BJ";
                case RhinoEmboss.Kernel.Constants.CountryBhutan: return "BT";
                case RhinoEmboss.Kernel.Constants.CountryBelarus: return "BY";
                case RhinoEmboss.Kernel.Constants.CountryMyanmar: return "MM";
                case RhinoEmboss.Kernel.Constants.CountryBolivia: return "BO";
                case RhinoEmboss.Kernel.Constants.CountryBosniaAndHerzegovina: return "BA";
                case RhinoEmboss.Kernel.Constants.CountryBotswana: return "BW";
                case RhinoEmboss.Kernel.Constants.CountryBrazil: return "BR";
                case RhinoEmboss.Kernel.Constants.CountryBrunei: return "BN";
                case RhinoEmboss.Kernel.Constants.CountryBulgaria: return "BG";
                case RhinoEmboss.Kernel.Constants.CountryBurkinaFaso: return "BF";
                case RhinoEmboss.Kernel.Constants.CountryBurundi: return "BI";
                case RhinoEmboss.Kernel.Constants.CountryBouvetIsland: return "BV";
                case RhinoEmboss.Kernel.Constants.CountryCaymanIslands: return "KY";
                case RhinoEmboss.Kernel.Constants.CountryCapeVerde: return "CV";
                case RhinoEmboss.Kernel.Constants.CountryCambodia: return "KH";
                case RhinoEmboss.Kernel.Constants.CountryCameroon: return "CM";
                case RhinoEmboss.Kernel.Constants.CountryCanada: return "CA";
                case RhinoEmboss.Kernel.Constants.CountryCentralAfricanRepublic: return "CF";
                case RhinoEmboss.Kernel.Constants.CountryChad: return "TD";
                case RhinoEmboss.Kernel.Constants.CountryCzechRepublic: return "CZ";
                case RhinoEmboss.Kernel.Constants.CountryChile: return "CL";
                case RhinoEmboss.Kernel.Constants.CountryChina: return "CN";
                case RhinoEmboss.Kernel.Constants.CountryCyprus: return "CY";
                case RhinoEmboss.Kernel.Constants.CountryChristmasIsland: return "CX";
                case RhinoEmboss.Kernel.Constants.CountryVaticanCityState: return "VA";
                case RhinoEmboss.Kernel.Constants.CountryCocosKeelingIslands: return "CC";
                case RhinoEmboss.Kernel.Constants.CountryColombia: return "CO";
                case RhinoEmboss.Kernel.Constants.CountryComoros: return "KM";
                case RhinoEmboss.Kernel.Constants.CountryCongoRepublic: return "CD";
                case RhinoEmboss.Kernel.Constants.CountryCongoDemocraticRepublic: return "CG";
                case RhinoEmboss.Kernel.Constants.CountryCookIslands: return "CK";
                case RhinoEmboss.Kernel.Constants.CountryNorthKorea: return "KP";
                case RhinoEmboss.Kernel.Constants.CountrySouthKorea: return "KR";
                case RhinoEmboss.Kernel.Constants.CountryIvoryCoast: return "CI";
                case RhinoEmboss.Kernel.Constants.CountryCroatia: return "HR";
                case RhinoEmboss.Kernel.Constants.CountryCuba: return "CU";
                case RhinoEmboss.Kernel.Constants.CountryDenmark: return "DK";
                case RhinoEmboss.Kernel.Constants.CountryDjibouti: return "DJ";
                case RhinoEmboss.Kernel.Constants.CountryDominica: return "DM";
                case RhinoEmboss.Kernel.Constants.CountryDominicanRepublic: return "DO";
                case RhinoEmboss.Kernel.Constants.CountryEcuador: return "EC";
                case RhinoEmboss.Kernel.Constants.CountryEgypt: return "EG";
                case RhinoEmboss.Kernel.Constants.CountryElSalvador: return "SV";
                case RhinoEmboss.Kernel.Constants.CountryUnitedArabEmirates: return "AE";
                case RhinoEmboss.Kernel.Constants.CountryEritrea: return "ER";
                case RhinoEmboss.Kernel.Constants.CountrySlovakia: return "SK";
                case RhinoEmboss.Kernel.Constants.CountrySlovenia: return "SI";
                case RhinoEmboss.Kernel.Constants.CountrySpain: return "ES";
                case RhinoEmboss.Kernel.Constants.CountryEthiopia: return "ET";
                case RhinoEmboss.Kernel.Constants.CountryPhilippines: return "PH";
                case RhinoEmboss.Kernel.Constants.CountryFinland: return "FI";
                case RhinoEmboss.Kernel.Constants.CountryFiji: return "FJ";
                case RhinoEmboss.Kernel.Constants.CountryFrance: return "FR";
                case RhinoEmboss.Kernel.Constants.CountryGabon: return "GA";
                case RhinoEmboss.Kernel.Constants.CountryGambia: return "GM";
                case RhinoEmboss.Kernel.Constants.CountryGeorgia: return "GE";
                case RhinoEmboss.Kernel.Constants.CountrySouthGeorgiaAndTheSandwichIslands: return "GS";
                case RhinoEmboss.Kernel.Constants.CountryGhana: return "GH";
                case RhinoEmboss.Kernel.Constants.CountryGrenada: return "GD";
                case RhinoEmboss.Kernel.Constants.CountryGreece: return "GR";
                case RhinoEmboss.Kernel.Constants.CountryGreenland: return "GL";
                case RhinoEmboss.Kernel.Constants.CountryGuadeloupe: return "GP";
                case RhinoEmboss.Kernel.Constants.CountryGuam: return "GU";
                case RhinoEmboss.Kernel.Constants.CountryGuatemala: return "GT";
                case RhinoEmboss.Kernel.Constants.CountryGuiana: return "GY";
                case RhinoEmboss.Kernel.Constants.CountryFrenchGuiana: return "GF";
                case RhinoEmboss.Kernel.Constants.CountryGuernsey: return "GG";
                case RhinoEmboss.Kernel.Constants.CountryGuinea: return "GN";
                case RhinoEmboss.Kernel.Constants.CountryGuineaBissau: return "GW";
                case RhinoEmboss.Kernel.Constants.CountryUnitedKingdom: return "GB";
                case RhinoEmboss.Kernel.Constants.CountryHaiti: return "HT";
                case RhinoEmboss.Kernel.Constants.CountryHeardIslandAndMcDonaldIslands: return "HM";
                case RhinoEmboss.Kernel.Constants.CountryHonduras: return "HN";
                case RhinoEmboss.Kernel.Constants.CountryHungary: return "HU";
                case RhinoEmboss.Kernel.Constants.CountryIndia: return "IN";
                case RhinoEmboss.Kernel.Constants.CountryIndonesia: return "ID";
                case RhinoEmboss.Kernel.Constants.CountryIraq: return "IQ";
                case RhinoEmboss.Kernel.Constants.CountryIran: return "IR";
                case RhinoEmboss.Kernel.Constants.CountryIreland: return "IE";
                case RhinoEmboss.Kernel.Constants.CountryIsleOfMan: return "IM";
                case RhinoEmboss.Kernel.Constants.CountryIceland: return "IS";
                case RhinoEmboss.Kernel.Constants.CountryFalklandIslands: return "FK";
                case RhinoEmboss.Kernel.Constants.CountryFaroeIslands: return "FO";
                case RhinoEmboss.Kernel.Constants.CountrySolomonIslands: return "SB";
                case RhinoEmboss.Kernel.Constants.CountryTurksAndCaicosIslands: return "TC";
                case RhinoEmboss.Kernel.Constants.CountryVirginIslandsBritish: return "VG";
                case RhinoEmboss.Kernel.Constants.CountryVirginIslands: return "VI";
                case RhinoEmboss.Kernel.Constants.CountryIsrael: return "IL";
                case RhinoEmboss.Kernel.Constants.CountryItaly: return "IT";
                case RhinoEmboss.Kernel.Constants.CountryJamaica: return "JM";
                case RhinoEmboss.Kernel.Constants.CountryJapan: return "JP";
                case RhinoEmboss.Kernel.Constants.CountryJersey: return "JE";
                case RhinoEmboss.Kernel.Constants.CountryJordan: return "JO";
                case RhinoEmboss.Kernel.Constants.CountryKazakhstan: return "KZ";
                case RhinoEmboss.Kernel.Constants.CountryKenya: return "KE";
                case RhinoEmboss.Kernel.Constants.CountryKyrgyzstan: return "KG";
                case RhinoEmboss.Kernel.Constants.CountryKiribati: return "KI";
                case RhinoEmboss.Kernel.Constants.CountryKuwait: return "KW";
                case RhinoEmboss.Kernel.Constants.CountryLaos: return "LA";
                case RhinoEmboss.Kernel.Constants.CountryLesotho: return "LS";
                case RhinoEmboss.Kernel.Constants.CountryLatvia: return "LV";
                case RhinoEmboss.Kernel.Constants.CountryLebanon: return "LB";
                case RhinoEmboss.Kernel.Constants.CountryLiberia: return "LR";
                case RhinoEmboss.Kernel.Constants.CountryLibya: return "LY";
                case RhinoEmboss.Kernel.Constants.CountryLiechtenstein: return "LI";
                case RhinoEmboss.Kernel.Constants.CountryLithuania: return "LT";
                case RhinoEmboss.Kernel.Constants.CountryLuxembourg: return "LU";
                case RhinoEmboss.Kernel.Constants.CountryMacao: return "MO";
                case RhinoEmboss.Kernel.Constants.CountryMacedonia: return "MK";
                case RhinoEmboss.Kernel.Constants.CountryMadagascar: return "MG";
                case RhinoEmboss.Kernel.Constants.CountryFXMetropolitanFrance: return "FX";
                case RhinoEmboss.Kernel.Constants.CountryMalaysia: return "MY";
                case RhinoEmboss.Kernel.Constants.CountryMalawi: return "MW";
                case RhinoEmboss.Kernel.Constants.CountryMaldives: return "MV";
                case RhinoEmboss.Kernel.Constants.CountryMali: return "ML";
                case RhinoEmboss.Kernel.Constants.CountryMalta: return "MT";
                case RhinoEmboss.Kernel.Constants.CountryMorocco: return "MA";
                case RhinoEmboss.Kernel.Constants.CountryMartinique: return "MQ";
                case RhinoEmboss.Kernel.Constants.CountryMauritius: return "MU";
                case RhinoEmboss.Kernel.Constants.CountryMauritania: return "MR";
                case RhinoEmboss.Kernel.Constants.CountryMicronesia: return "FM";
                case RhinoEmboss.Kernel.Constants.CountryMoldova: return "MD";
                case RhinoEmboss.Kernel.Constants.CountryMonaco: return "MC";
                case RhinoEmboss.Kernel.Constants.CountryMongolia: return "MN";
                case RhinoEmboss.Kernel.Constants.CountryMontenegro: return "ME";
                case RhinoEmboss.Kernel.Constants.CountryMontserrat: return "MS";
                case RhinoEmboss.Kernel.Constants.CountryMozambique: return "MZ";
                case RhinoEmboss.Kernel.Constants.CountryMexico: return "MX";
                case RhinoEmboss.Kernel.Constants.CountryMarshallIslands: return "MH";
                case RhinoEmboss.Kernel.Constants.CountryMidwayIslands: return "MI";
                case RhinoEmboss.Kernel.Constants.CountryUsSmallOutlyingIslands: return "UM";
                case RhinoEmboss.Kernel.Constants.CountryNorthernMarianaIslands: return "MP";
                case RhinoEmboss.Kernel.Constants.CountryNepal: return "NP";
                case RhinoEmboss.Kernel.Constants.CountryNauru: return "NR";
                case RhinoEmboss.Kernel.Constants.CountryNamibia: return "NA";
                case RhinoEmboss.Kernel.Constants.CountryNicaragua: return "NI";
                case RhinoEmboss.Kernel.Constants.CountryNiger: return "NE";
                case RhinoEmboss.Kernel.Constants.CountryNigeria: return "NG";
                case RhinoEmboss.Kernel.Constants.CountryNiue: return "NU";
                case RhinoEmboss.Kernel.Constants.CountryNorfolkIsland: return "NF";
                case RhinoEmboss.Kernel.Constants.CountryNorway: return "NO";
                case RhinoEmboss.Kernel.Constants.CountryNewCaledonia: return "NC";
                case RhinoEmboss.Kernel.Constants.CountryEastTimor: return "TP";
                case RhinoEmboss.Kernel.Constants.CountryNeutralZoneBetweenSaudiArabiaAndIraq: return "NT";
                case RhinoEmboss.Kernel.Constants.CountryNewHebrides: return "NH";
                case RhinoEmboss.Kernel.Constants.CountryNewZealand: return "NZ";
                case RhinoEmboss.Kernel.Constants.CountryOman: return "OM";
                case RhinoEmboss.Kernel.Constants.CountryNetherlands: return "NL";
                case RhinoEmboss.Kernel.Constants.CountryPakistan: return "PK";
                case RhinoEmboss.Kernel.Constants.CountryPalau: return "PW";
                case RhinoEmboss.Kernel.Constants.CountryPalestine: return "PS";
                case RhinoEmboss.Kernel.Constants.CountryPanama: return "PA";
                case RhinoEmboss.Kernel.Constants.CountryPapuaNewGuineaPng: return "PG";
                case RhinoEmboss.Kernel.Constants.CountryParaguay: return "PY";
                case RhinoEmboss.Kernel.Constants.CountryPeru: return "PE";
                case RhinoEmboss.Kernel.Constants.CountryPitcairn: return "PN";
                case RhinoEmboss.Kernel.Constants.CountryPolynesiaFrench: return "PF";
                case RhinoEmboss.Kernel.Constants.CountryPoland: return "PL";
                case RhinoEmboss.Kernel.Constants.CountryPortugal: return "PT";
                case RhinoEmboss.Kernel.Constants.CountryPuertoRico: return "PR";
                case RhinoEmboss.Kernel.Constants.CountryQatar: return "QA";
                case RhinoEmboss.Kernel.Constants.CountryReunion: return "RE";
                case RhinoEmboss.Kernel.Constants.CountryRwanda: return "RW";
                case RhinoEmboss.Kernel.Constants.CountryRomania: return "RO";
                case RhinoEmboss.Kernel.Constants.CountryRussia: return "RU";
                case RhinoEmboss.Kernel.Constants.CountrySenegal: return "SN";
                case RhinoEmboss.Kernel.Constants.CountrySerbia: return "RS";
                case RhinoEmboss.Kernel.Constants.CountrySeychelles: return "SC";
                case RhinoEmboss.Kernel.Constants.CountrySierraLeone: return "SL";
                case RhinoEmboss.Kernel.Constants.CountrySingapore: return "SG";
                case RhinoEmboss.Kernel.Constants.CountrySyria: return "SY";
                case RhinoEmboss.Kernel.Constants.CountrySomalia: return "SO";
                case RhinoEmboss.Kernel.Constants.CountrySriLanka: return "LK";
                case RhinoEmboss.Kernel.Constants.CountrySaintPierreAndMiquelon: return "PM";
                case RhinoEmboss.Kernel.Constants.CountrySaintHelena: return "SH";
                case RhinoEmboss.Kernel.Constants.CountryPacificIslands: return "PU";
                case RhinoEmboss.Kernel.Constants.CountrySaintKittsAndNevis: return "KN";
                case RhinoEmboss.Kernel.Constants.CountrySaintLuciaWest: return "LC";
                case RhinoEmboss.Kernel.Constants.CountrySaintVincentAndTheGrenadines: return "VC";
                case RhinoEmboss.Kernel.Constants.CountrySouthAfrica: return "ZA";
                case RhinoEmboss.Kernel.Constants.CountrySudanFormerly: return "SD";
                case RhinoEmboss.Kernel.Constants.CountrySweden: return "SE";
                case RhinoEmboss.Kernel.Constants.CountrySwitzerland: return "CH";
                case RhinoEmboss.Kernel.Constants.CountrySuriname: return "SR";
                case RhinoEmboss.Kernel.Constants.CountrySvalbardAndJanMayenIslands: return "SJ";
                case RhinoEmboss.Kernel.Constants.CountryThailand: return "TH";
                case RhinoEmboss.Kernel.Constants.CountryTanzania: return "TZ";
                case RhinoEmboss.Kernel.Constants.CountryTajikistan: return "TJ";
                case RhinoEmboss.Kernel.Constants.CountryBritishIndianOceanTerritory: return "IO";
                case RhinoEmboss.Kernel.Constants.CountryFrenchSouthernAndAntarcticLands: return "TF";
                case RhinoEmboss.Kernel.Constants.CountryTogo: return "TG";
                case RhinoEmboss.Kernel.Constants.CountryTokelau: return "TK";
                case RhinoEmboss.Kernel.Constants.CountryTonga: return "TO";
                case RhinoEmboss.Kernel.Constants.CountryTrinidadAndTobago: return "TT";
                case RhinoEmboss.Kernel.Constants.CountryTunisia: return "TN";
                case RhinoEmboss.Kernel.Constants.CountryPortugueseTimor: return "TL";
                case RhinoEmboss.Kernel.Constants.CountryTurkmenistan: return "TM";
                case RhinoEmboss.Kernel.Constants.CountryTurkey: return "TR";
                case RhinoEmboss.Kernel.Constants.CountryTuvalu: return "TV";
                case RhinoEmboss.Kernel.Constants.CountryUkraine: return "UA";
                case RhinoEmboss.Kernel.Constants.CountryUganda: return "UG";
                case RhinoEmboss.Kernel.Constants.CountryUnitedStates: return "US";
                case RhinoEmboss.Kernel.Constants.CountryUruguay: return "UY";
                case RhinoEmboss.Kernel.Constants.CountryUzbekistan: return "UZ";
                case RhinoEmboss.Kernel.Constants.CountryVanatu: return "VU";
                case RhinoEmboss.Kernel.Constants.CountryVenezuela: return "VE";
                case RhinoEmboss.Kernel.Constants.CountryVietnam: return "VN";
                case RhinoEmboss.Kernel.Constants.CountryWallisAndFutunaIslands: return "WF";
                case RhinoEmboss.Kernel.Constants.CountryWakeIsland: return "WK";
                case RhinoEmboss.Kernel.Constants.CountrySamoaSeparateState: return "WS";
                case RhinoEmboss.Kernel.Constants.CountryYemen: return "YE";
                case RhinoEmboss.Kernel.Constants.CountryYemenPeoplesDemocraticRepublic1978_1987: return "YD";
                case RhinoEmboss.Kernel.Constants.CountryYugoslaviaPrior1990: return "YU";
                case RhinoEmboss.Kernel.Constants.CountryZaire: return "ZR";
                case RhinoEmboss.Kernel.Constants.CountryZambia: return "ZM";
                case RhinoEmboss.Kernel.Constants.CountryZimbabwe: return "ZW";
                // A name that matches no label, including null or a name in another spelling or
                // language, yields string.Empty.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Check whether license is correct or not.
        /// </summary>
        /// <returns>The licensing response.</returns>
        public string CheckLicense()
        {
            // m_productKey goes into the strComputerKey parameter and m_ComputerKey into
            // strProductKey. LicenseIsCorrect tries the second one first, so a stored computer key
            // is validated when present; otherwise the product key is used.
            m_isValid = LicenseIsCorrect(m_productKey, m_ComputerKey, m_MachineID, ref m_IsNeededToBeActivate, ref m_sLicensingResponse);
            // The problem checks run in a fixed order: activation first, then expiry, then invalid
            // key. A demo key that needs activation is therefore reported as
            // LicenseNeedsToBeActivated.
            if (!m_isValid)
            {
                if (m_IsNeededToBeActivate)
                {
                    // Overwrites the value LicenseIsCorrect already set on this path, with the
                    // same result.
                    m_LicenseProblem = LicenseProblems.LicenseNeedsToBeActivated;
                    return m_sLicensingResponse;
                }
                // m_bIsExpired starts true and is cleared only by an unexpired demo key.
                // LicenseInvalidProductKey is reached only after such a key has cleared it in this
                // or an earlier check.
                if (m_bIsExpired)
                {
                    m_LicenseProblem = LicenseProblems.LicenseExpired;
                    return m_sLicensingResponse;
                }
                // Reached when the key failed, needs no activation and m_bIsExpired is false.
                m_LicenseProblem = LicenseProblems.LicenseInvalidProductKey;
                return m_sLicensingResponse;
            }
            // On success m_LicenseProblem is left as it was. Callers should rely on IsValid rather
            // than on LicenseProblem alone.
            return m_sLicensingResponse;
        }

        /// <summary>
        /// Check whether license under validation process is correct or not.
        /// </summary>
        /// <remarks>
        /// This method will make it's own validation process. It means that ValidateLicenseEx method would be run
        /// </remarks>
        public void ActivateLicense()
        {
            // Validate licence
            try
            {
                // The beta key is applied only when both the computer key and the product key are
                // missing. SetBetaProductKey also stores it.
                if (string.IsNullOrEmpty(m_ComputerKey))
                {
                    //Free License
                    if (string.IsNullOrEmpty(m_productKey))
                    {
                        SetBetaProductKey();
                    }
                }
                // The initial true never survives the call below, because LicenseIsCorrect clears
                // the ref value on entry, even on its early return for empty keys.
                bool bNeddedToBeActivated = true;
                string strOk = string.Empty;
                // A local response string is used here, so m_sLicensingResponse keeps the text
                // from the last CheckLicense.
                m_isValid = LicenseIsCorrect(m_productKey, m_ComputerKey, m_MachineID, ref bNeddedToBeActivated, ref strOk);
                // True only when the key otherwise validated and its LicenseType is Activation.
                // Only then is the activation request sent.
                if (bNeddedToBeActivated)
                {
                    //We need to activate the license

                    m_QlmLicense.ActivateLicenseForUser(Utilities.CustomerName,  //CustomerEmail
                                                    m_productKey,               // Activate license key
                                                    Email,                      // admin email
                                                    MachineID,                  // Computer id to start computer key, unused if empty
                                                    MachineID,                  // Computer id, unused if empty
                                                    Utilities.CustomerName,       // Company Name
                                                    Email,                      // Email
                                                    string.Empty,               //How many seats
                                                    out strOk);                //Licencing Response

                    // After ActivateLicenseForUser, strOk holds the server response. It is parsed
                    // into licInfo to get the new computer key.
                    QlmLicenseLib.ILicenseInfo licInfo = new QlmLicenseLib.LicenseInfo();
                    // strOk is both the text parsed and the ref output, so it holds the parse
                    // result afterwards. If parsing fails, m_isValid keeps the value from the
                    // first check and no computer key is stored.
                    if (m_QlmLicense.ParseResults(strOk, ref licInfo, ref strOk))
                    {
                        // Runs while m_ComputerKey still holds its old value. With no old computer
                        // key this validates the product key again, and the new computer key is
                        // saved only on the next line.
                        m_isValid = LicenseIsCorrect(m_productKey, m_ComputerKey, m_MachineID, ref bNeddedToBeActivated, ref strOk);
                        // Goes through the setter, so the activated computer key is encrypted and
                        // saved, and later checks validate it first.
                        ComputerKey = licInfo.ComputerKey;
                    }
                }
                else
                {
                    // Reached when no activation is needed. An evaluation key counts as valid only
                    // while unexpired. m_isEvaluation may still hold the result of an earlier
                    // check, because an invalid status leaves it unchanged.
                    if (m_isEvaluation)
                    {
                        //Limited free usage ( demo )
                        if (!m_bIsExpired)
                            m_isValid = true;
                    }
                    else
                    {
                        //Commercial license key
                        m_isValid = true;
                    }
                }
            }
            catch
            {
                // Any exception from the key checks, the activation call or the registry writes
                // leaves m_isValid false. No message is shown and nothing is rethrown.
                m_isValid = false;
            }
        }

        /// <summary>
        /// Shows license activation dialog.
        /// </summary>
        public void ShowActivationDialog()
        {
            // The dialog gets this instance, so changes made in it act on the same fields and
            // registry entries.
            RhinoEmboss.License.LicenseSetupDlg licenseDialog = new RhinoEmboss.License.LicenseSetupDlg(this);
            // Show is modeless and returns at once, parented to Rhino's main window. Code after
            // this call cannot assume the user has finished with the dialog.
            licenseDialog.Show(Rhino.RhinoApp.MainWindow());
        }

        /// <summary>
        /// Loads license data from windows system registry.
        /// </summary>
        private void LoadRegister()
        {
            // Each entry is read with the keyword its property setter writes, so values saved by
            // one instance are loaded by the next.
            m_sUserName = Register.LoadOnCu(Utilities.sKeyWord1);
            m_sCompany = Register.LoadOnCu(Utilities.sKeyWord0);
            m_sEmail = Register.LoadOnCu(Utilities.sKeyWord2);
            m_sPhone = Register.LoadOnCu(Utilities.sKeyWord3);
            m_sCountry = Register.LoadOnCu(Utilities.sKeyWord4);
            // The key entries are stored encrypted by the ProductKey and ComputerKey setters, so
            // they are decrypted here.
            m_productKey = Encryption.Decrypt(Register.LoadOnCu(Utilities.sKeyWord5));
            m_ComputerKey = Encryption.Decrypt(Register.LoadOnCu(Utilities.sKeyWord6));

            // When no product key was stored, the beta key is set. It goes through the setter and
            // is saved, so the next load finds a stored key.
            if (string.IsNullOrEmpty(m_productKey))
            {
                SetBetaProductKey();
            }
        }

        /// <summary>
        /// Returns a value indicating wether computer key is empty or not.
        /// </summary>
        public bool IsEmpty()
        {
            // Goes through the ComputerKey property. Both null and "" count as empty, which
            // ReleaseLicense produces by setting string.Empty.
            return string.IsNullOrEmpty(ComputerKey);
        }

        /// <summary>
        /// Checks wether license in Rhinoceros is valid or not. 
        /// </summary>
        /// <returns>True if Rhino license is valid, false otherwise.</returns>
        private bool LicenseRhinoIsCorrect()
        {
            string strComputerSecurityNumber;
            string strProductKey;
            bool isCorrect;
            try
            {
                // Uses the same keyword names as the plugin entries but reads them with
                // Register.LoadOnCuRhinoGold. Both values are decrypted like the plugin keys.
                string strCompKey = Register.LoadOnCuRhinoGold(Utilities.sKeyWord6);
                strComputerSecurityNumber = Encryption.Decrypt(strCompKey);
                string strPrKey = Register.LoadOnCuRhinoGold(Utilities.sKeyWord5);
                strProductKey = Encryption.Decrypt(strPrKey);

                // A separate local instance, so validating here does not change the Features,
                // DaysLeft or status of the shared m_QlmLicense.
                QlmLicenseLib.QlmLicense qlmLicence = new QlmLicenseLib.QlmLicense();

                bool bResult;
                // Second product definition: id 17, version 4.0, with its own name, license file
                // and public key below.
                bResult = qlmLicence.DefineProduct(17,                              // Product id
                                                "2226",                             // Default publisher regcode
                                                4,                                  // Major version
                                                0,                                  // Minor version
                                                "Rhinoceros4.0",                     // Product name
                                                "Rhino");// License file
                qlmLicence.PublicKey = "3D6F78E0-7E909B96-194477E2-106CD98A-B569CCF6-7B157CF0-201CAC62-7CA4A78E-DDC69F29-486FED7F";

                string strResponse = string.Empty;

                // The decrypted computer key is passed in the strProductKey slot, so it is tried
                // first and the product key is used only when it is empty. m_MachineID is used as
                // the machine id.
                isCorrect = LicenseIsCorrect(qlmLicence, strProductKey, strComputerSecurityNumber, m_MachineID, ref strResponse);
            }
            catch (Exception ex)
            {
                // On any exception the full exception text is shown in an error box before
                // returning false. A failing read can therefore produce a dialog during IsValid.
                MessageBox.Show(ex.ToString(), global::Resources.StringResources.sRhinoEmboss, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return isCorrect;
        }

        /// <summary>
        /// Checks wether some license is valid or not. 
        /// </summary>
        /// <returns>True if license is valid, false otherwise.</returns>
        private bool LicenseIsCorrect(QlmLicense thisLicense, string strComputerKey, string strProductKey, string strMachineID, ref string strResponse)
        {
            // A null license object fails at once, before any key is read.
            if (thisLicense == null)
                return false;

            // The strProductKey argument is preferred. strComputerKey is used only if it is null
            // or empty, and if both are empty the method returns false without calling
            // ValidateLicenseEx.
            string strCompKey = strProductKey;
            if (string.IsNullOrEmpty(strCompKey))
            {
                strCompKey = strComputerKey;
                if (string.IsNullOrEmpty(strCompKey))
                    return false;
            }

            // strResponse receives the library's text response; the caller decides whether to use
            // it.
            strResponse = thisLicense.ValidateLicenseEx(strCompKey, strMachineID);

            // The switch matches the whole status value exactly. Only EKeyPermanent returns true;
            // every listed status and any other value returns false. There is no demo or
            // activation handling here, unlike the instance overload.
            ELicenseStatus status = thisLicense.GetStatus();
            switch (status)
            {
                case ELicenseStatus.EKeyPermanent: return true;
                case ELicenseStatus.EKeyDemo: return false;
                case ELicenseStatus.EKeyInvalid: return false;
                case ELicenseStatus.EKeyProductInvalid: return false;
                case ELicenseStatus.EKeyVersionInvalid: return false;
                case ELicenseStatus.EKeyExpired: return false;
                case ELicenseStatus.EKeyTampered: return false;
                case ELicenseStatus.EKeyMachineInvalid: return false;
                case ELicenseStatus.EKeyNeedsActivation: return false;
                case ELicenseStatus.EKeyExceededAllowedInstances: return false;
                default: break;
            }
            return false;
        }

        /// <summary>
        /// Check whether license is correct or not.
        /// </summary>
        /// <returns>True if license is correct, false otherwise.</returns>
        /// <remarks>
        /// ValidateLicenseEx will be called on this method.
        /// </remarks>
        private bool LicenseIsCorrect(string strComputerKey, string strProductKey, string strMachineID, ref bool bNeedsToBeActivated, ref string strResponse)
        {
            bool bValidResult = false;
            // Cleared before any early return, so callers always get false unless the activation
            // branch below sets it.
            bNeedsToBeActivated = false;
            string strCompKey = strProductKey;
            if (string.IsNullOrEmpty(strCompKey))
            {
                strCompKey = strComputerKey;
                // With both keys empty the method returns false and changes no state other than
                // bNeedsToBeActivated. strResponse keeps whatever the caller passed.
                if (string.IsNullOrEmpty(strCompKey))
                    return false;
            }

            // Validates the chosen key and machine id against the product defined in the
            // constructor. The status read next reflects this call.
            strResponse = m_QlmLicense.ValidateLicenseEx(strCompKey, strMachineID);

            // The status is treated as a set of bit flags and tested with TestBitFlag. The
            // branches run in order: invalid, demo, permanent.
            int flags = (int)m_QlmLicense.GetStatus();

            // Any of these five flags marks the key as invalid. m_isEvaluation, m_bIsExpired and
            // nRemainingDays are not changed on this path, and bValidResult stays false.
            if (TestBitFlag(flags, (int)ELicenseStatus.EKeyInvalid) || 
                TestBitFlag(flags, (int)ELicenseStatus.EKeyProductInvalid) ||
                TestBitFlag(flags, (int)ELicenseStatus.EKeyVersionInvalid) ||
                TestBitFlag(flags, (int)ELicenseStatus.EKeyMachineInvalid) ||
                TestBitFlag(flags, (int)ELicenseStatus.EKeyTampered))
            {
                // CheckLicense may later replace this value with LicenseExpired, depending on
                // m_bIsExpired.
                m_LicenseProblem = LicenseProblems.LicenseInvalidProductKey;
            }
            else if (TestBitFlag(flags, (int)ELicenseStatus.EKeyDemo))
            {
                // Reached only when no invalid flag matched. A demo key is an evaluation key
                // whether or not it has expired.
                m_isEvaluation = true;

                if (TestBitFlag(flags, (int)ELicenseStatus.EKeyExpired))
                {
                    // An expired demo returns false, and CheckLicense then reports LicenseExpired.
                    m_LicenseProblem = LicenseProblems.LicenseExpired;
                    m_bIsExpired = true;
                }
                else
                {
                    // An unexpired demo counts as valid, clears the expired state and caches
                    // DaysLeft for RemainingDays.
                    bValidResult = true;
                    m_bIsExpired = false;
                    nRemainingDays = m_QlmLicense.DaysLeft;
                }
            }
            else if (TestBitFlag(flags, (int)ELicenseStatus.EKeyPermanent))
            {
                // A permanent key is valid and not an evaluation. m_bIsExpired is not touched
                // here.
                m_isEvaluation = false;
                bValidResult = true;
            }

            // Only keys judged valid above reach the activation test, so an invalid key never asks
            // for activation.
            if (bValidResult)
            {
                if (m_QlmLicense.LicenseType == QlmLicenseLib.ELicenseType.Activation)
                {
                    //License needs to be activated.
                    m_LicenseProblem = LicenseProblems.LicenseNeedsToBeActivated;
                    // A key that would be valid but has LicenseType Activation is returned as not
                    // valid, with the flag set. ActivateLicense uses that flag to send the
                    // activation request.
                    bNeedsToBeActivated = true;
                    bValidResult = false;
                }
            }

            return bValidResult;
        }

        /// <summary>
        /// Checks bit flag status.
        /// </summary>
        /// <returns>True if checked bit has already been seted, false otherwise.</returns>
        private bool TestBitFlag(int value, int bit)
        {
            // True when bit is fully set in value, or when every set bit of value lies inside bit.
            // With value 0 the first test passes for any bit, so a zero status takes the invalid
            // branch in LicenseIsCorrect. With value equal to one flag and bit a different single
            // flag, both tests fail.
            if ((value & bit) == value || (value & bit) == bit)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Release license used for this machine. It can be used later on another machine with the same product key
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        public bool ReleaseLicense(out string resposte)
        {
            // Assigned first so callers get an empty string, not null, when validation fails
            // before the release call.
            resposte = string.Empty;
            try{
                // IsValid runs first and may pass through the fallback check. In that case the
                // release below still sends the plugin product key and machine id.
                if (IsValid())
                {
                    // Liberem la llicència per a activar-la amb un altre ordinador
                    m_QlmLicense.ReleaseLicense(Utilities.CustomerName,  //CustomerEmail
		                                    m_productKey,           // Released license
		                                    m_MachineID,            // Computer id to start computer key, unused if empty
		                                    out resposte);              //returning message
                    // Success is decided by the response text containing "Success", matched
                    // case-sensitively. Any other response returns false and leaves the computer
                    // key in place.
                    if (resposte.Contains("Success"))
                    {
                        // Clearing through the setter also stores the encrypted empty value, so
                        // IsEmpty becomes true and later checks fall back to the product key.
                        // m_isValid is not updated here.
                        ComputerKey = string.Empty;
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                // The exception text is returned through the out parameter and the method returns
                // false, so callers can show why the release failed.
                resposte = ex.ToString();
                return false;
            }
        }
    }
}
