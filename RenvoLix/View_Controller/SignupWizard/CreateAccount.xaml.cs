/*
 * Drives the account-creation page of the signup wizard: it collects name, email, password,
 * confirmation and country, submits them to the host, and maps the errors the host returns back
 * onto the form. BtnOK_Click checks terms acceptance and password match, clears old errors, builds
 * a YSIAccountInfo, calls Host.CreateNewAccount, and sorts each returned error id into one of six
 * per-field description strings or a general list. check_result then marks fields with
 * SimpleAdorner overlays and warning text blocks, or shows the general errors in one dialog. The
 * six description strings are shared state: an empty string means no error, and the focus
 * handlers, clear, remove_all_adorners and FieldsValidation all decide what to do from their
 * lengths. The form, the country list and these descriptions are reset when the page is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;

using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Utilities;

namespace RenvoLix.View_Controller.SignupWizard
{    
    /// <summary>
    /// Interaction logic for CreateAccount.xaml
    /// </summary>
    public partial class CreateAccount : PropertyPageBase
    {
        /// <summary>
        /// Holds one error id string as returned by the host; the arrays below group these ids by
        /// the form field they belong to, and walk_through tests a returned id against one array at
        /// a time.
        /// </summary>
        public struct YsiErrDescID
        {
            public YsiErrDescID(string propname) { id = propname; }
            public string id;
        };
        /// <summary>
        /// Per-field error text from the last submission; String.Empty means the field has no
        /// error, and every check in this class tests Length &gt; 0, so these fields must stay
        /// non-null.
        /// </summary>
        String _FirstNameErrDesc = String.Empty;
        String _LastNameErrDesc = String.Empty;
        String _EmailErrDesc = String.Empty;
        String _PasswordErrDesc = String.Empty;
        String _ConfirmPasswordErrDesc = String.Empty;
        String _CountryErrDesc = String.Empty;
        /// <summary>
        /// Error descriptions whose id matched none of the six field tables;
        /// check_general_validation joins them into a single dialog, and clear empties the list
        /// before each submission.
        /// </summary>
        List<String> _GeneralErrDescSet = new List<String>();
        /// <summary>
        /// Ids that route an error to the first-name field; a returned id may appear in more than
        /// one table, in which case every matching field receives the same text.
        /// </summary>
        YsiErrDescID[] firstnameErrTable =
        {
            new YsiErrDescID("6"),
            new YsiErrDescID("218"),
            new YsiErrDescID("231")
        };
        YsiErrDescID[] lastnameErrTable =
        {
            new YsiErrDescID("7"),
            new YsiErrDescID("219"),
            new YsiErrDescID("232")
        };
        YsiErrDescID[] emailErrTable =
        {
            new YsiErrDescID("5"),
            new YsiErrDescID("8"),
            new YsiErrDescID("10"),
            new YsiErrDescID("220")
        };
        /// <summary>
        /// Ids 221 and 300 appear here and in confirmpwdErrTable, so one such error fills both
        /// _PasswordErrDesc and _ConfirmPasswordErrDesc and marks both password boxes.
        /// </summary>
        YsiErrDescID[] pwdErrTable =
        {
            new YsiErrDescID("12"),
            new YsiErrDescID("221"),
            new YsiErrDescID("300")
      };
        YsiErrDescID[] confirmpwdErrTable =
        {
           new YsiErrDescID("11"),
           new YsiErrDescID("221"),
           new YsiErrDescID("300")
        };
        /// <summary>
        /// Only one id is routed to the country field; any other country-related error ends up in
        /// the general list.
        /// </summary>
        YsiErrDescID[] countryErrTable =
        {
            new YsiErrDescID("60")
        };
        /// <summary>
        /// Pairs a localized display name with the two-letter code that is sent to the host in
        /// YSIAccountInfo.country.
        /// </summary>
        public struct YsiCountry
        {
            public YsiCountry(String name, String code) { country_name = name; country_code = code; }
            public String country_name;
            public String country_code;
        }
        /// <summary>
        /// Display names are read from application resources when the page object is built; the
        /// array is ordered by code, while attach_country shows the names sorted alphabetically and
        /// get_selected_countrycode searches back by name, so a name must be unique for the lookup
        /// to return the intended code.
        /// </summary>
        YsiCountry[] CountryMapping = 
        {
                new YsiCountry(App.Current.Resources["UnitedArabKey"] as string, "AE"),
                new YsiCountry(App.Current.Resources["AntiguaKey"] as string, "AG"),
                new YsiCountry(App.Current.Resources["AnguillaKey"] as string, "AI"),
                new YsiCountry(App.Current.Resources["AlbaniaKey"] as string, "AL"),
                new YsiCountry(App.Current.Resources["ArmeniaKey"] as string, "AM"),
                new YsiCountry(App.Current.Resources["AngolaKey"] as string, "AO"),
                new YsiCountry(App.Current.Resources["ArgentinaKey"] as string, "AR"),
                new YsiCountry(App.Current.Resources["AustriaKey"] as string, "AT"),
                new YsiCountry(App.Current.Resources["AustraliaKey"] as string, "AU"),
                new YsiCountry(App.Current.Resources["ArubaKey"] as string, "AW"),
                new YsiCountry(App.Current.Resources["AzerbaijanKey"] as string, "AZ"),
                new YsiCountry(App.Current.Resources["BosniaKey"] as string, "BA"),
                new YsiCountry(App.Current.Resources["BarbadosKey"] as string, "BB"),
                new YsiCountry(App.Current.Resources["BangladeshKey"] as string, "BD"),
                new YsiCountry(App.Current.Resources["BelgiumKey"] as string, "BE"),
                new YsiCountry(App.Current.Resources["BurkinaKey"] as string, "BF"),
                new YsiCountry(App.Current.Resources["BulgariaKey"] as string, "BG"),
                new YsiCountry(App.Current.Resources["BahrainKey"] as string, "BH"),
                new YsiCountry(App.Current.Resources["BurundiKey"] as string, "BI"),
                new YsiCountry(App.Current.Resources["BeninKey"] as string, "BJ"),
                new YsiCountry(App.Current.Resources["BermudaKey"] as string, "BM"),
                new YsiCountry(App.Current.Resources["BruneiKey"] as string, "BN"),
                new YsiCountry(App.Current.Resources["BoliviaKey"] as string, "BO"),
                new YsiCountry(App.Current.Resources["BrazilKey"] as string, "BR"),
                new YsiCountry(App.Current.Resources["BahamasKey"] as string, "BS"),
                new YsiCountry(App.Current.Resources["BhutanKey"] as string, "BT"),
                new YsiCountry(App.Current.Resources["BotswanaKey"] as string, "BW"),
                new YsiCountry(App.Current.Resources["BelarusKey"] as string, "BY"),
                new YsiCountry(App.Current.Resources["BelizeKey"] as string, "BZ"),
                new YsiCountry(App.Current.Resources["CanadaKey"] as string, "CA"),
                new YsiCountry(App.Current.Resources["NetherlandsAntillesKey"] as string, "CB"),
                new YsiCountry(App.Current.Resources["CongoKey"] as string, "CG"),
                new YsiCountry(App.Current.Resources["SwitzerlandKey"] as string, "CH"),
                new YsiCountry(App.Current.Resources["IvoryCoastKey"] as string, "CI"),
                new YsiCountry(App.Current.Resources["CookIslandsKey"] as string, "CK"),
                new YsiCountry(App.Current.Resources["ChileKey"] as string, "CL"),
                new YsiCountry(App.Current.Resources["CameroonKey"] as string, "CM"),
                new YsiCountry(App.Current.Resources["ChinaKey"] as string, "CN"),
                new YsiCountry(App.Current.Resources["ColombiaKey"] as string, "CO"),
                new YsiCountry(App.Current.Resources["CostaRicaKey"] as string, "CR"),
                new YsiCountry(App.Current.Resources["SerbiaandMontenegroKey"] as string, "CS"),
                new YsiCountry(App.Current.Resources["CapeVerdeKey"] as string, "CV"),
                new YsiCountry(App.Current.Resources["CyprusKey"] as string, "CY"),
                new YsiCountry(App.Current.Resources["CzechRepublicKey"] as string, "CZ"),
                new YsiCountry(App.Current.Resources["GermanyKey"] as string, "DE"),
                new YsiCountry(App.Current.Resources["DjiboutiKey"] as string, "DJ"),
                new YsiCountry(App.Current.Resources["DenmarkKey"] as string, "DK"),
                new YsiCountry(App.Current.Resources["DominicaKey"] as string, "DM"),
                new YsiCountry(App.Current.Resources["DominicanRepublicKey"] as string, "DO"),
                new YsiCountry(App.Current.Resources["AlgeriaKey"] as string, "DZ"),
                new YsiCountry(App.Current.Resources["EcuadorKey"] as string, "EC"),
                new YsiCountry(App.Current.Resources["EstoniaKey"] as string, "EE"),
                new YsiCountry(App.Current.Resources["EgyptKey"] as string, "EG"),
                new YsiCountry(App.Current.Resources["SpainKey"] as string, "ES"),
                new YsiCountry(App.Current.Resources["EthiopiaKey"] as string, "ET"),
                new YsiCountry(App.Current.Resources["StEustatiusKey"] as string, "EU"),
                new YsiCountry(App.Current.Resources["FinlandKey"] as string, "FI"),
                new YsiCountry(App.Current.Resources["FijiKey"] as string, "FJ"),
                new YsiCountry(App.Current.Resources["FranceKey"] as string, "FR"),
                new YsiCountry(App.Current.Resources["GabonKey"] as string, "GA"),
                new YsiCountry(App.Current.Resources["UnitedKingdomKey"] as string, "GB"),
                new YsiCountry(App.Current.Resources["GrenadaKey"] as string, "GD"),
                new YsiCountry(App.Current.Resources["GeorgiaKey"] as string, "GE"),
                new YsiCountry(App.Current.Resources["FrenchGuianaKey"] as string, "GF"),
                new YsiCountry(App.Current.Resources["GhanaKey"] as string, "GH"),
                new YsiCountry(App.Current.Resources["GibraltarKey"] as string, "GI"),
                new YsiCountry(App.Current.Resources["GambiaKey"] as string, "GM"),
                new YsiCountry(App.Current.Resources["GuineaKey"] as string, "GN"),
                new YsiCountry(App.Current.Resources["GuadeloupeKey"] as string, "GP"),
                new YsiCountry(App.Current.Resources["GreeceKey"] as string, "GR"),
                new YsiCountry(App.Current.Resources["GuatemalaKey"] as string, "GT"),
                new YsiCountry(App.Current.Resources["GuineaBissauKey"] as string, "GW"),
                new YsiCountry(App.Current.Resources["GuyanaKey"] as string, "GY"),
                new YsiCountry(App.Current.Resources["HongKongKey"] as string, "HK"),
                new YsiCountry(App.Current.Resources["HondurasKey"] as string, "HN"),
                new YsiCountry(App.Current.Resources["CroatiaKey"] as string, "HR"),
                new YsiCountry(App.Current.Resources["HaitiKey"] as string, "HT"),
                new YsiCountry(App.Current.Resources["HungaryKey"] as string, "HU"),
                new YsiCountry(App.Current.Resources["IndonesiaKey"] as string, "ID"),
                new YsiCountry(App.Current.Resources["IrelandKey"] as string, "IE"),
                new YsiCountry(App.Current.Resources["IsraelKey"] as string, "IL"),
                new YsiCountry(App.Current.Resources["IndiaKey"] as string, "IN"),
                new YsiCountry(App.Current.Resources["IcelandKey"] as string, "IS"),
                new YsiCountry(App.Current.Resources["ItalyKey"] as string, "IT"),
                new YsiCountry(App.Current.Resources["JamaicaKey"] as string, "JM"),
                new YsiCountry(App.Current.Resources["JordanKey"] as string, "JO"),
                new YsiCountry(App.Current.Resources["JapanKey"] as string, "JP"),
                new YsiCountry(App.Current.Resources["KenyaKey"] as string, "KE"),
                new YsiCountry(App.Current.Resources["KyrgyzstanKey"] as string, "KG"),
                new YsiCountry(App.Current.Resources["CambodiaKey"] as string, "KH"),
                new YsiCountry(App.Current.Resources["KiribatiKey"] as string, "KI"),
                new YsiCountry(App.Current.Resources["StKittsandNevisKey"] as string, "KN"),
                new YsiCountry(App.Current.Resources["SouthKoreaKey"] as string, "KR"),
                new YsiCountry(App.Current.Resources["KuwaitKey"] as string, "KW"),
                new YsiCountry(App.Current.Resources["CaymanIslandsKey"] as string, "KY"),
                new YsiCountry(App.Current.Resources["KazakhstanKey"] as string, "KZ"),
                new YsiCountry(App.Current.Resources["LaosKey"] as string, "LA"),
                new YsiCountry(App.Current.Resources["LebanonKey"] as string, "LB"),
                new YsiCountry(App.Current.Resources["StLuciaKey"] as string, "LC"),
                new YsiCountry(App.Current.Resources["SriLankaKey"] as string, "LK"),
                new YsiCountry(App.Current.Resources["LiberiaKey"] as string, "LR"),
                new YsiCountry(App.Current.Resources["LesothoKey"] as string, "LS"),
                new YsiCountry(App.Current.Resources["LithuaniaKey"] as string, "LT"),
                new YsiCountry(App.Current.Resources["LuxembourgKey"] as string, "LU"),
                new YsiCountry(App.Current.Resources["LatviaKey"] as string, "LV"),
                new YsiCountry(App.Current.Resources["LibyaKey"] as string, "LY"),
                new YsiCountry(App.Current.Resources["MoroccoKey"] as string, "MA"),
                new YsiCountry(App.Current.Resources["StMaartenKey"] as string, "MB"),
                new YsiCountry(App.Current.Resources["MicronesiaKey"] as string, "MC"),
                new YsiCountry(App.Current.Resources["MoldovaKey"] as string, "MD"),
                new YsiCountry(App.Current.Resources["MadagascarKey"] as string, "MG"),
                new YsiCountry(App.Current.Resources["MarshallIslandsKey"] as string, "MH"),
                new YsiCountry(App.Current.Resources["MacedoniaKey"] as string, "MK"),
                new YsiCountry(App.Current.Resources["MaliKey"] as string, "ML"),
                new YsiCountry(App.Current.Resources["MongoliaKey"] as string, "MN"),
                new YsiCountry(App.Current.Resources["MacauKey"] as string, "MO"),
                new YsiCountry(App.Current.Resources["MartiniqueKey"] as string, "MQ"),
                new YsiCountry(App.Current.Resources["MauritaniaKey"] as string, "MR"),
                new YsiCountry(App.Current.Resources["MontserratKey"] as string, "MS"),
                new YsiCountry(App.Current.Resources["MaltaKey"] as string, "MT"),
                new YsiCountry(App.Current.Resources["MauritiusKey"] as string, "MU"),
                new YsiCountry(App.Current.Resources["MaldivesKey"] as string, "MV"),
                new YsiCountry(App.Current.Resources["MalawiKey"] as string, "MW"),
                new YsiCountry(App.Current.Resources["MexicoKey"] as string, "MX"),
                new YsiCountry(App.Current.Resources["MalaysiaKey"] as string, "MY"),
                new YsiCountry(App.Current.Resources["MozambiqueKey"] as string, "MZ"),
                new YsiCountry(App.Current.Resources["New CaledoniaKey"] as string, "NC"),
                new YsiCountry(App.Current.Resources["NigerKey"] as string, "NE"),
                new YsiCountry(App.Current.Resources["NigeriaKey"] as string, "NG"),
                new YsiCountry(App.Current.Resources["NicaraguaKey"] as string, "NI"),
                new YsiCountry(App.Current.Resources["NetherlandsKey"] as string, "NL"),
                new YsiCountry(App.Current.Resources["NorwayKey"] as string, "NO"),
                new YsiCountry(App.Current.Resources["NepalKey"] as string, "NP"),
                new YsiCountry(App.Current.Resources["StBarthelemyKey"] as string, "NT"),
                new YsiCountry(App.Current.Resources["NewZealandKey"] as string, "NZ"),
                new YsiCountry(App.Current.Resources["OmanKey"] as string, "OM"),
                new YsiCountry(App.Current.Resources["PanamaKey"] as string, "PA"),
                new YsiCountry(App.Current.Resources["PeruKey"] as string, "PE"),
                new YsiCountry(App.Current.Resources["FrenchPolynesiaKey"] as string, "PF"),
                new YsiCountry(App.Current.Resources["PapuaNewGuineaKey"] as string, "PG"),
                new YsiCountry(App.Current.Resources["PhilippinesKey"] as string, "PH"),
                new YsiCountry(App.Current.Resources["PakistanKey"] as string, "PK"),
                new YsiCountry(App.Current.Resources["PolandKey"] as string, "PL"),
                new YsiCountry(App.Current.Resources["PortugalKey"] as string, "PT"),
                new YsiCountry(App.Current.Resources["PalauKey"] as string, "PW"),
                new YsiCountry(App.Current.Resources["ParaguayKey"] as string, "PY"),
                new YsiCountry(App.Current.Resources["QatarKey"] as string, "QA"),
                new YsiCountry(App.Current.Resources["RomaniaKey"] as string, "RO"),
                new YsiCountry(App.Current.Resources["RussiaKey"] as string, "RU"),
                new YsiCountry(App.Current.Resources["RwandaKey"] as string, "RW"),
                new YsiCountry(App.Current.Resources["SaudiArabiaKey"] as string, "SA"),
                new YsiCountry(App.Current.Resources["SolomonIslandsKey"] as string, "SB"),
                new YsiCountry(App.Current.Resources["SeychellesKey"] as string, "SC"),
                new YsiCountry(App.Current.Resources["SwedenKey"] as string, "SE"),
                new YsiCountry(App.Current.Resources["SingaporeKey"] as string, "SG"),
                new YsiCountry(App.Current.Resources["SloveniaKey"] as string, "SI"),
                new YsiCountry(App.Current.Resources["SlovakiaKey"] as string, "SK"),
                new YsiCountry(App.Current.Resources["SenegalKey"] as string, "SN"),
                new YsiCountry(App.Current.Resources["SurinameKey"] as string, "SR"),
                new YsiCountry(App.Current.Resources["El SalvadorKey"] as string, "SV"),
                new YsiCountry(App.Current.Resources["SyriaKey"] as string, "SY"),
                new YsiCountry(App.Current.Resources["SwazilandKey"] as string, "SZ"),
                new YsiCountry(App.Current.Resources["TurksandCaicosKey"] as string, "TC"),
                new YsiCountry(App.Current.Resources["ChadKey"] as string, "TD"),
                new YsiCountry(App.Current.Resources["TogoKey"] as string, "TG"),
                new YsiCountry(App.Current.Resources["ThailandKey"] as string, "TH"),
                new YsiCountry(App.Current.Resources["TadjikistanKey"] as string, "TJ"),
                new YsiCountry(App.Current.Resources["TurkmenistanKey"] as string, "TM"),
                new YsiCountry(App.Current.Resources["TunisiaKey"] as string, "TN"),
                new YsiCountry(App.Current.Resources["TongaKey"] as string, "TO"),
                new YsiCountry(App.Current.Resources["TurkeyKey"] as string, "TR"),
                new YsiCountry(App.Current.Resources["TrinidadandTobagoKey"] as string, "TT"),
                new YsiCountry(App.Current.Resources["TuvaluKey"] as string, "TV"),
                new YsiCountry(App.Current.Resources["TaiwanKey"] as string, "TW"),
                new YsiCountry(App.Current.Resources["TanzaniaKey"] as string, "TZ"),
                new YsiCountry(App.Current.Resources["UkraineKey"] as string, "UA"),
                new YsiCountry(App.Current.Resources["UgandaKey"] as string, "UG"),
                new YsiCountry(App.Current.Resources["United StatesKey"] as string, "US"),
                new YsiCountry(App.Current.Resources["UruguayKey"] as string, "UY"),
                new YsiCountry(App.Current.Resources["UzbekistanKey"] as string, "UZ"),
                new YsiCountry(App.Current.Resources["StVincentandtheGrenadinesKey"] as string, "VC"),
                new YsiCountry(App.Current.Resources["VenezuelaKey"] as string, "VE"),
                new YsiCountry(App.Current.Resources["BritishVirginIslandsKey"] as string, "VG"),
                new YsiCountry(App.Current.Resources["StCroixKey"] as string, "VI"),
                new YsiCountry(App.Current.Resources["VietnamKey"] as string, "VN"),
                new YsiCountry(App.Current.Resources["VanuatuKey"] as string, "VU"),
                new YsiCountry(App.Current.Resources["SamoaKey"] as string, "WS"),
                new YsiCountry(App.Current.Resources["KosovoKey"] as string, "XK"),
                new YsiCountry(App.Current.Resources["YemenKey"] as string, "YE"),
                new YsiCountry(App.Current.Resources["SouthAfricaKey"] as string, "ZA"),
                new YsiCountry(App.Current.Resources["ZambiaKey"] as string, "ZM"),
                new YsiCountry(App.Current.Resources["ZimbabweKey"] as string, "ZW")
        };

        /// <summary>
        /// Builds the page through PropertyPageBase with the owning window and host, then
        /// subscribes the three navigation buttons and the visibility hook.
        /// </summary>
        public CreateAccount(Window parent, RenvoLix.Model.MediaShareAdapter.IHost HostTarget)
            : base(parent, HostTarget)
        {
            // Must run before the subscriptions below because the buttons and fields are created
            // by the XAML loading.
            InitializeComponent();
            BtnBack.Click += new RoutedEventHandler(BtnBack_Click);
            BtnOK.Click += new RoutedEventHandler(BtnOK_Click);
            BtnCancel.Click += new RoutedEventHandler(BtnCancel_Click);
            // The visibility hook resets the whole form whenever this page is hidden, so returning
            // to the page starts from blank fields.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(CreateAccount_IsVisibleChanged);
        }

        /// <summary>
        /// Fills the country list and shows the account grid only for the one wizard category that
        /// this form serves; for other categories the combo stays empty.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            if (eHostIdentity.YOUSENDIT == WizardController.WizardCategory)
            {
                this.ysiCreateAccountGrid.Visibility = Visibility.Visible;
                attach_country();
                // Index 0 is the tip item that attach_country inserts before the names, so the
                // form starts with no real country chosen.
                this.countryComboBox.SelectedIndex = 0;
            }            
            // Base initialization runs after the category-specific setup.
            base.OnInitialized(e);
        }

        /// <summary>
        /// Scratch flag written by walk_through when an id matches a table; BtnOK_Click resets it
        /// before each returned error and reads it after all six tables to decide whether the error
        /// is general.
        /// </summary>
        bool FieldsErr = false;

        /// <summary>
        /// True only when all six field descriptions are empty; it does not look at
        /// _GeneralErrDescSet, which check_general_validation handles separately.
        /// </summary>
        private bool FieldsValidation
        {
            get 
            { 
                return (_FirstNameErrDesc.Length == 0 && _LastNameErrDesc.Length == 0 
                    && _PasswordErrDesc.Length == 0 && _EmailErrDesc.Length == 0 
                    && _ConfirmPasswordErrDesc.Length == 0 && _CountryErrDesc.Length == 0);
            }
        }

        /// <summary>
        /// Resets errors, markers and input when the page becomes hidden.
        /// </summary>
        private void CreateAccount_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
            // Tests the page's own Visibility property, so a change in IsVisible caused by a
            // hidden parent, or a switch to Collapsed, does not trigger the reset.
            if (Visibility.Hidden == this.Visibility)
            {
                //clear all
                clear();
                this.firstnameTextBox.Text = String.Empty;
                this.lastnameTextBox.Text = String.Empty;
                this.emailTextBox.Text = String.Empty;
                this.password.Password = String.Empty;
                this.confirmPassword.Password = String.Empty;
                // Returns the combo to the tip item, which maps to an empty country code.
                this.countryComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// When the user returns to a field that was marked, the marker and warning text are
        /// hidden; the description itself is kept until the next clear, so FieldsValidation stays
        /// false until the next submission.
        /// </summary>
        private void firstnameTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_FirstNameErrDesc.Length > 0)
            {
                remove_adorner(this.firstnameTextBox);
                firstname_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private void lastnameTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_LastNameErrDesc.Length > 0)
            {
                remove_adorner(this.lastnameTextBox);
                lastname_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private void emailTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_EmailErrDesc.Length > 0)
            {
                remove_adorner(this.emailTextBox);
                email_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same pattern as the text boxes, applied to the password box and its warning text.
        /// </summary>
        private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_PasswordErrDesc.Length > 0)
            {
                remove_adorner(this.password);
                password_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private void ConfirmPasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_ConfirmPasswordErrDesc.Length > 0)
            {
                remove_adorner(this.confirmPassword);
                confirmpassword_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same pattern for the country combo; its error can only come from countryErrTable.
        /// </summary>
        private void country_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_CountryErrDesc.Length > 0)
            {
                remove_adorner(this.countryComboBox);
                country_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clicking a marker removes it directly from its adorner layer and hides the warning text
        /// of the field it covered; the stored description is left unchanged.
        /// </summary>
        private void adorner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only adorners created by add_adorner subscribe this handler, so the sender is a
            // SimpleAdorner.
            SimpleAdorner adorner = sender as SimpleAdorner;
            AdornerLayer aLayer = AdornerLayer.GetAdornerLayer(adorner.AdornedElement);
            aLayer.Remove(adorner);

            // The adorned element identifies which of the six fields was clicked, so its matching
            // warning text block can be hidden.
            if (adorner.AdornedElement == firstnameTextBox)
            {
                firstname_warningTextBlock.Visibility = Visibility.Hidden;
            }
            else if (adorner.AdornedElement == lastnameTextBox)
            {
                lastname_warningTextBlock.Visibility = Visibility.Hidden;
            }
            else if (adorner.AdornedElement == emailTextBox)
            {
                email_warningTextBlock.Visibility = Visibility.Hidden;
            }
            else if (adorner.AdornedElement == password)
            {
                password_warningTextBlock.Visibility = Visibility.Hidden;
            }
            else if (adorner.AdornedElement == confirmPassword)
            {
                confirmpassword_warningTextBlock.Visibility = Visibility.Hidden;
            }
            else if (adorner.AdornedElement == countryComboBox)
            {
                country_warningTextBlock.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Moves the wizard one page back; the same two calls end BtnOK_Click.
        /// </summary>
        private void BtnBack_Click(object sender, EventArgs e)
        {           
            controller.GoPrev();
            controller._Host.StartMoveTimeline(false);
        }

        /// <summary>
        /// Submits the form for the supported category and either stays on the page showing errors,
        /// or confirms and moves back; for any other category it only moves back.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (eHostIdentity.YOUSENDIT == WizardController.WizardCategory)
            {
                // Terms acceptance and password match are checked locally before any call to the
                // host, and a failure leaves the form as it is.
                if (!pre_check())
                {
                    return;
                }

                // Clears markers and descriptions from the previous attempt so that old errors do
                // not mix with the new response.
                clear();
                YSIAccountInfo yacc = default(YSIAccountInfo);
                yacc.firstname = this.firstnameTextBox.Text;
                yacc.lastname = this.lastnameTextBox.Text;
                yacc.email = this.emailTextBox.Text;
                yacc.password = this.password.Password;                
                // Maps the visible combo entry to its code; when the tip item at index 0 is
                // selected the code is an empty string, and if nothing is selected (index -1)
                // get_selected_countrycode throws.
                yacc.country = get_selected_countrycode(this.countryComboBox.SelectedIndex);
                // These profile values are fixed literals sent with every account, whatever the
                // user entered.
                yacc.gender = "Male";
                yacc.usage = "1";
                yacc.age = "25-34";
                yacc.promo_code = "ValletraBuz";
                yacc.company = "Valletra";
                // Guid.ToString() yields 36 characters with four hyphens; removing them leaves 32
                // hexadecimal characters.
                yacc.dropbox_id = Guid.NewGuid().ToString().Replace("-", "");

                IProperties new_account_info_list;
            
                // Only COMException is caught here and turned into the generic creation-failed
                // dialog; other exception types propagate to the caller.
                try
                {
                    new_account_info_list = this.Host.CreateNewAccount(yacc);
                }
                catch(System.Runtime.InteropServices.COMException)
                {
                    UtilityFunctions.ShowAlertDialog(this, App.Current.Resources["ApplicationName"] as string, App.Current.Resources["ErrCreateYsiAccount"] as string, CommonControls.AlertDialog.AlertButtons.AB_OK);
                    return;
                }
            
                // The returned property list holds one entry per error, keyed by error id with the
                // description as its value; an empty list skips the loop, check_result then
                // passes, and the confirmation is shown.
                for (int i = 0; i < new_account_info_list.GetCount(); i++)
                {
                    String errid = new_account_info_list.GetAt(i);
                    String err_desc = new_account_info_list.Read(errid) as String;
                    // Reset before each error so that the flag reflects only whether this id
                    // matched one of the tables below.
                    FieldsErr = false;

                    // Every table is checked independently, so one id can fill several fields; for
                    // example 221 matches both pwdErrTable and confirmpwdErrTable and sets both
                    // descriptions.
                    if (walk_through(errid, firstnameErrTable))
                        this._FirstNameErrDesc = err_desc;
                    if (walk_through(errid, lastnameErrTable))
                        this._LastNameErrDesc = err_desc;
                    if (walk_through(errid, emailErrTable))
                    {
                        // For id 10 only the first sentence is kept: a description "Abc. Def"
                        // becomes "Abc." because Substring takes pos + 1 characters, keeping the
                        // period; without a period the whole text is used.
                        if (errid.Equals("10"))
                        {
                            int pos = err_desc.IndexOf('.');
                            if (pos != -1)
                            {
                                this._EmailErrDesc = err_desc.Substring(0, pos + 1);
                            }
                            else
                            {
                                this._EmailErrDesc = err_desc;
                            }
                        }
                        else
                        {
                            this._EmailErrDesc = err_desc;
                        }
                        
                    }
                    if (walk_through(errid, pwdErrTable))
                        this._PasswordErrDesc = err_desc;
                    if (walk_through(errid, confirmpwdErrTable))
                        this._ConfirmPasswordErrDesc = err_desc;
                    if (walk_through(errid, countryErrTable))
                        this._CountryErrDesc = err_desc;
                    // An id matched by no table never sets FieldsErr, so its description goes to
                    // the general list instead of a field.
                    if(!FieldsErr)
                        _GeneralErrDescSet.Add(err_desc);                    
                }

                // On any field or general error the method returns here, leaving the user on the
                // page with markers or a dialog to correct the input.
                if (!check_result())
                {
                    return;                    
                }
                // show OK dialog here
                UtilityFunctions.ShowAlertDialog(this, App.Current.Resources["ApplicationName"] as string, App.Current.Resources["ConfirmationNotification"] as string, CommonControls.AlertDialog.AlertButtons.AB_OK);
            }
            // Reached after a successful creation and confirmation, or directly when the category
            // is not the one this form serves.
            controller.GoPrev();
            controller._Host.StartMoveTimeline(false);
        }
        /// <summary>
        /// Cancel ends the whole wizard rather than stepping back.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            controller.FinishWizard();
        }

        /// <summary>
        /// Uses the parameterless CreateNewAccount overload, and any exception it throws is shown
        /// to the user with its own message.
        /// </summary>
        private void CreateAccountlink_Click(object sender, EventArgs e)
        {
            try
            {
                Host.CreateNewAccount();
            }
            catch (Exception ex)
            {
                UtilityFunctions.ShowAlertDialog(this, App.Current.Resources["ApplicationName"] as string, ex.Message, CommonControls.AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// The redirect URL is composed from a fixed code by the utility class and opened with the
        /// shell, so the default browser handles it.
        /// </summary>
        private void RoxioeWire_Click(object sender, EventArgs e)
        {
            String url = UtilityFunctions.ComposeRedirectURL("0215");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
        }
        /// <summary>
        /// The terms URL comes from application resources; a failure to open it is only logged,
        /// with no dialog.
        /// </summary>
        private void termsofservice_Click(object sender, EventArgs e)
        {
            try
            {
                String url = App.Current.Resources["TermsOfUseYouSendItURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(ex.Message);
            }
        }

        /// <summary>
        /// The order matters: remove_all_adorners reads the description lengths to find which
        /// fields carry markers, so it must run before they are emptied.
        /// </summary>
        private void clear()
        {
            remove_all_adorners();
            _FirstNameErrDesc = String.Empty;
            _LastNameErrDesc = String.Empty;
            _EmailErrDesc = String.Empty;
            _PasswordErrDesc = String.Empty;
            _ConfirmPasswordErrDesc = String.Empty;
            _CountryErrDesc = String.Empty;
            _GeneralErrDescSet.Clear();
        }
        
        /// <summary>
        /// Removes the marker and hides the warning text only for fields whose description is
        /// non-empty, since only those were marked by check_fields_validation.
        /// </summary>
        private void remove_all_adorners()
        {
            if (_FirstNameErrDesc.Length > 0)
            {
                remove_adorner(this.firstnameTextBox);
                firstname_warningTextBlock.Visibility = Visibility.Hidden;
            }
            if (_LastNameErrDesc.Length > 0)
            {
                remove_adorner(this.lastnameTextBox);
                lastname_warningTextBlock.Visibility = Visibility.Hidden;
            }
            if (_EmailErrDesc.Length > 0)
            {
                remove_adorner(this.emailTextBox);
                email_warningTextBlock.Visibility = Visibility.Hidden;
            }
            if (_PasswordErrDesc.Length > 0)
            {
                remove_adorner(this.password);
                password_warningTextBlock.Visibility = Visibility.Hidden;
            }
            if (_ConfirmPasswordErrDesc.Length > 0)
            {
                remove_adorner(this.confirmPassword);
                confirmpassword_warningTextBlock.Visibility = Visibility.Hidden;
            }
            if (_CountryErrDesc.Length > 0)
            {
                remove_adorner(this.countryComboBox);
                country_warningTextBlock.Visibility = Visibility.Hidden;
            }            
        }

        /// <summary>
        /// Returns true if any entry in the table has exactly this id and sets FieldsErr as a side
        /// effect; for example "60" matches countryErrTable only, and Equals is ordinal and
        /// case-sensitive.
        /// </summary>
        private bool walk_through(String id, YsiErrDescID[] table)
        {
            return Array.Exists(table, parameter =>
                {
                    if (parameter.id.Equals(id))
                    {
                        FieldsErr = true;
                        return true;
                    }
                    else
                        return false;
                }
            );
        }

        /// <summary>
        /// Shows one dialog for the first failed check: an unchecked or indeterminate terms box
        /// comes before a password mismatch, and the mismatch test compares the two boxes exactly.
        /// </summary>
        private bool pre_check()
        {
            if (!termsofuseCheckbox.IsChecked.GetValueOrDefault() || !termsofuseCheckbox.IsChecked.HasValue)
            {
                UtilityFunctions.ShowAlertDialog(this, App.Current.Resources["ApplicationName"] as string, App.Current.Resources["YsiTermsWarning"] as string, CommonControls.AlertDialog.AlertButtons.AB_OK);
                return false;
            }
            else if (!this.password.Password.Equals(this.confirmPassword.Password))
            {
                UtilityFunctions.ShowAlertDialog(this, App.Current.Resources["ApplicationName"] as string, App.Current.Resources["PasswordNotMatch"] as string, CommonControls.AlertDialog.AlertButtons.AB_OK);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Field errors are shown first; if any exist the method returns false before the general
        /// errors, so a response with both shows the general dialog only after the field errors are
        /// fixed and the form is submitted again.
        /// </summary>
        private bool check_result()
        {
            if (!check_fields_validation())
                return false;
            if (!check_general_validation())
                return false;
            return true;
        }

        /// <summary>
        /// Builds the combo from a copy of the display names so CountryMapping keeps its code order
        /// while the user sees the names alphabetically.
        /// </summary>
        private void attach_country()
        {
            String[] countrylist = new String[CountryMapping.Length];
            for(int i = 0; i < countrylist.Length; i++)
            {
                countrylist[i] = CountryMapping[i].country_name;
            }
            // Array.Sort on strings uses the default culture-aware comparison, so the display
            // order can differ between UI languages.
            Array.Sort(countrylist);
            
            // The tip item is added first and becomes index 0; every real country sits at index 1
            // or above.
            ComboBoxItem tip = new ComboBoxItem();
            tip.Content = App.Current.Resources["RoxioeWireCountrySelectionTip"] as string;
            this.countryComboBox.Items.Add(tip);

            for (int i = 0; i < countrylist.Length; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = countrylist[i];
                this.countryComboBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Turns a combo index back into a country code by matching the item's text against
        /// CountryMapping names with a linear search; for example, if the entry at index 3 shows
        /// the same name as the "AT" mapping, "AT" is returned.
        /// </summary>
        private String get_selected_countrycode(int index)
        {
            // -1 means no selection; an index past the item count is also rejected before Items is
            // indexed.
            if (-1 == index || index >= this.countryComboBox.Items.Count)
                throw new ArgumentOutOfRangeException();
            // Stays empty when the item text matches no mapped name, which is the case for the tip
            // item at index 0.
            String ret = String.Empty;
            ComboBoxItem selecteditem = this.countryComboBox.Items[index] as ComboBoxItem;
            String cty = selecteditem.Content as String;
            for (int i = 0; i < CountryMapping.Length; i++)
            {
                if (cty.Equals(CountryMapping[i].country_name))
                {
                    ret = CountryMapping[i].country_code;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Marks every field that has a stored description with an adorner carrying its text and
        /// shows its warning text, then reports whether all six descriptions are empty.
        /// </summary>
        private bool check_fields_validation()
        {            
            if (_FirstNameErrDesc.Length > 0)
            {
                add_adorner(this.firstnameTextBox, _FirstNameErrDesc);
                firstname_warningTextBlock.Visibility = Visibility.Visible;
            }
            if (_LastNameErrDesc.Length > 0)
            {
                add_adorner(this.lastnameTextBox, _LastNameErrDesc);
                lastname_warningTextBlock.Visibility = Visibility.Visible;
            }
            if (_EmailErrDesc.Length > 0)
            {
                add_adorner(this.emailTextBox, _EmailErrDesc);
                email_warningTextBlock.Visibility = Visibility.Visible;
            }
            if (_PasswordErrDesc.Length > 0)
            {
                add_adorner(this.password, _PasswordErrDesc);
                password_warningTextBlock.Visibility = Visibility.Visible;
            }
            if (_ConfirmPasswordErrDesc.Length > 0)
            {
                add_adorner(this.confirmPassword, _ConfirmPasswordErrDesc);
                confirmpassword_warningTextBlock.Visibility = Visibility.Visible;
            }
            if (_CountryErrDesc.Length > 0)
            {
                add_adorner(this.countryComboBox, _CountryErrDesc);
                country_warningTextBlock.Visibility = Visibility.Visible;
            }

            // The result depends only on the descriptions, so it is false whenever at least one
            // field was marked above.
            return FieldsValidation;
        }

        /// <summary>
        /// Joins all general errors, one per line with a trailing newline each, into a single
        /// dialog and reports false; an empty list returns true without a dialog.
        /// </summary>
        private bool check_general_validation()
        {
            if (_GeneralErrDescSet.Count > 0)
            {
                String SetOfErrors = String.Empty;
                foreach (String err in _GeneralErrDescSet)
                {
                    SetOfErrors += err;
                    SetOfErrors += Environment.NewLine;
                }
                UtilityFunctions.ShowAlertDialog(this, App.Current.Resources["ApplicationName"] as string, SetOfErrors, CommonControls.AlertDialog.AlertButtons.AB_OK);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Places a SimpleAdorner with the error text over the element and subscribes the click
        /// handler that lets the user dismiss it.
        /// </summary>
        private void add_adorner(UIElement visual, String text)
        {
            AdornerLayer aLayer = AdornerLayer.GetAdornerLayer(visual);
            SimpleAdorner adorner = new SimpleAdorner(visual, text);
            adorner.MouseLeftButtonDown += new MouseButtonEventHandler(adorner_MouseLeftButtonDown);
            aLayer.Add(adorner);
        }

        /// <summary>
        /// Removes only the first adorner on the element, and only when it is a SimpleAdorner;
        /// GetAdorners returns null when the element has none, and in that case nothing is removed,
        /// so repeated calls for the same field do nothing.
        /// </summary>
        private void remove_adorner(UIElement visual)
        {
            AdornerLayer aLayer = AdornerLayer.GetAdornerLayer(visual);
            Adorner[] adorners = aLayer.GetAdorners(visual);
            if (adorners != null && adorners.Length > 0 && (adorners[0] as SimpleAdorner) != null)
                aLayer.Remove(adorners[0]);
        }
    }
}
