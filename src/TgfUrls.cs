/*
 * Builds a central table of site and API addresses from two switches: beta versus production, and
 * local host versus public host. Initialize must run before any static property is read, since
 * each starts null; the constants can be used at once. Initialize picks a path segment and a host
 * and builds a PortalUrls instance that derives most portal pages and endpoints from one base URL.
 * It then fills the other static properties, some from that base and some from fixed beta or
 * production strings. Calling it again replaces every value it assigns.
 */
using UPSClient_PCL.src.Util;

namespace UPSClient_PCL.src
{
    public static class TgfUrls
    {
        /// <summary>
        /// Public host used by the constants below, which Initialize does not change. LocalHost is
        /// picked only when Initialize gets isLocal set to true.
        /// </summary>
        public const string Host = "https://www.taskportal.example";
        public const string LocalHost = "http://localhost:1313";

        /// <summary>
        /// Path segment that follows the host. Initialize uses UpsBetaPath when isBeta is true and
        /// UpsPath otherwise.
        /// </summary>
        public const string UpsPath = "ups";
        public const string UpsBetaPath = "upsbeta";

        /// <summary>
        /// Fixed at compile time from Host, so these landing pages stay on the public host even
        /// after Initialize runs with isLocal true.
        /// </summary>
        public const string SaveYourFirstProjectLandingPage = Host + "/save-your-first-project/";
        public const string ShareYourFirstProjectLandingPage = Host + "/share-your-first-project/";
        /// <summary>
        /// Help-article links that Initialize builds from the chosen host without the ups path
        /// segment, so they move to the local host when isLocal is set.
        /// </summary>
        public static string MoreInfoTeamRoles { get; private set; }
        public static string MoreInfoSubscriptions { get; private set; }
        public static string MoreInfoBusinessPlan { get; private set; }
        public static string EnterpriseReportsDesigner { get; private set; }

        /// <summary>
        /// Chosen by isBeta alone; isLocal has no effect on it.
        /// </summary>
        public static string HTrackApiEndpoint { get; private set; }
        /// <summary>
        /// Derived from Portal.BaseUrl through UrlUtils.JoinUrl, so it follows both the beta and
        /// the local switch.
        /// </summary>
        public static string UpsApiEndpoint { get; private set; }
        public static string ErixGenerateProjectApiEndpoint { get; private set; }

        public static PortalUrls Portal { get; private set; }
        public static ErixGenerateProjectApiUrls ErixGenerateProjectApi { get; private set; }
        
        /// <summary>
        /// Example: with isBeta true and isLocal false, path is upsbeta and host is Host, so
        /// baseUrl is Host + "/upsbeta" and Portal.SignIn becomes that plus /Account/SignIn.
        /// Because isLocal defaults to false, production callers pass only the beta flag.
        /// </summary>
        public static void Initialize(bool isBeta, bool isLocal = false)
        {
            var path = isBeta ? UpsBetaPath : UpsPath;
            var host = isLocal ? LocalHost : Host;

            // Has no trailing slash, because every PortalUrls field appends a path that starts
            // with one.
            var baseUrl = $"{host}/{path}";
            // Portal must be assigned before UpsApiEndpoint reads Portal.BaseUrl.
            Portal = new PortalUrls(baseUrl);
            MoreInfoTeamRoles = host + "/articles/standard-business-roles";
            MoreInfoSubscriptions = host + "/articles/purchase-standard-subscription";
            MoreInfoBusinessPlan = host + "/articles/purchase-business-subscription";
            HTrackApiEndpoint = isBeta ? "https://tr.taskportal.example/htrack-beta" : "https://tr.taskportal.example/htrack";
            UpsApiEndpoint = UrlUtils.JoinUrl(Portal.BaseUrl, "api");
            ErixGenerateProjectApi = new ErixGenerateProjectApiUrls(isBeta, isLocal);

            // Must stay after the Portal construction above, which also assigns this property.
            // Moving it earlier would leave the portal-based value in place.
            EnterpriseReportsDesigner = isBeta ? "https://reports.taskportal.example/designer-beta"
                : "https://reports.taskportal.example/designer";
        }

        /// <summary>
        /// Addresses for the Erix project-generation API; only isBeta decides which base is used.
        /// </summary>
        public sealed class ErixGenerateProjectApiUrls
        {
            public readonly string BaseUrl;

            public readonly string StartGenerateProjectRequestEndpoint;
            public readonly string GetGenerateProjectResultApiEndpoint;

            public ErixGenerateProjectApiUrls(bool isBeta, bool isLocal = false)
            {
                BaseUrl = isBeta ? "https://api-az.aigen.example/egp-beta/api" : "https://api-az.aigen.example/egp/api";

                // Both endpoints are joined onto the same BaseUrl, so switching between beta and
                // production moves start and status requests together.
                StartGenerateProjectRequestEndpoint = UrlUtils.JoinUrl(BaseUrl, "projects/generate");
                GetGenerateProjectResultApiEndpoint = UrlUtils.JoinUrl(BaseUrl, "projects/status");
            }
        }
        
        /// <summary>
        /// Derives most portal addresses from the one base URL that Initialize passes in, so they
        /// switch together between beta, production and local. Each field is readonly and set once.
        /// </summary>
        public class PortalUrls
        {
            public readonly string BaseUrl;
            
            public readonly string SignIn;
            public readonly string SignUp;
            public readonly string Loading;
            public readonly string FewMoreDetails;
            public readonly string FewMoreDetailsLite;
            /// <summary>
            /// Unlike the fields set in the constructor, this holds a bare relative segment with no
            /// base URL. The same holds for SignUpEnforcementStore and SignInEnforcementStore.
            /// </summary>
            public readonly string ThirdPartySignIn = "ThirdPartySignIn";
            /// <summary>
            /// Sign-in pages for each provider, all under /ThirdPartySignIn/ on the base URL;
            /// EnterEmail is the email-entry step.
            /// </summary>
            public readonly string ThirdPartySignIn_Apple;
            public readonly string ThirdPartySignIn_Google;
            public readonly string ThirdPartySignIn_GoogleFromApps;
            public readonly string ThirdPartySignIn_Microsoft;
            public readonly string ThirdPartySignIn_LinkedIn;
            public readonly string ThirdPartySignIn_EnterEmail;
            /// <summary>
            /// AddNewPeople, AddNewTeamMember and TeamMembers sit at the base root, while
            /// AccountTeamMembers lives under /Account, so the two member lists are separate
            /// routes.
            /// </summary>
            public readonly string AddNewPeople;
            public readonly string AddNewTeamMember;
            public readonly string TeamMembers;
            public readonly string AccountTeamMembers;
            public readonly string ForgotPassword;
            /// <summary>
            /// Purchase and renewal pages live under /Purchase, while ThankYouPurchase,
            /// OrderRejected and PlaceOrder sit at the base root.
            /// </summary>
            public readonly string PurchaseStandard;
            public readonly string PurchaseBusiness;
            public readonly string RenewStandard;
            public readonly string RenewBusiness;
            public readonly string Renew;
            public readonly string ThankYouPurchase;
            public readonly string OrderRejected;
            public readonly string PlaceOrder;
            public readonly string PurchaseOptions;
            public readonly string UpgradeToBusiness;
            public readonly string ProcessStripePayment;
            public readonly string CancelSubscription;
            public readonly string SubscriptionCanceled;
            public readonly string ChangePassword;
            public readonly string PasswordWasChanged;
            /// <summary>
            /// Billing pages mostly live under /Billing. AccountBilling, UpdatePaymentInformation
            /// and LoadingUpdatePaymentMethod use /Account/Billing instead.
            /// </summary>
            public readonly string Billing;
            public readonly string AccountBilling;
            public readonly string EditPaymentInformation;
            public readonly string SavePaymentInformation;
            public readonly string UpdatePaymentInformation;
            public readonly string EnableAutoRenew;
            /// <summary>
            /// These map to /Billing/ConfirmAutoEnable and /Billing/ConfirmAutoEnabledApp, so the
            /// route names differ from the field names.
            /// </summary>
            public readonly string ConfirmAutoRenewEnabled;
            public readonly string ConfirmAutoRenewEnabledApp;
            public readonly string LoadingUpdatePaymentMethod;
            public readonly string ProcessUpdatePayment;
            public readonly string OptionsForStartTrial;
            public readonly string PaymentInfoForTrial;
            public readonly string StartTrial;
            public readonly string Home;
            /// <summary>
            /// AddSubscriptionsWhileInTrialPurchase is under /Purchase, while its two siblings sit
            /// at the root. UpgradeToBusinessWhileInTrial maps to the root /UpgradeToBusiness, a
            /// separate route from UpgradeToBusiness under /Purchase.
            /// </summary>
            public readonly string AddSubscriptionsWhileInTrialPurchase;
            public readonly string AddSubscriptionsWhileInTrialAutocompleted;
            public readonly string AddSubscriptionsWhileInTrial;
            public readonly string UpgradeToBusinessWhileInTrialAutocompleted;
            public readonly string UpgradeToBusinessWhileInTrial;
            public readonly string KeepAutoRenew;
            public readonly string StopAutomaticRenewalFromApp;
            public readonly string StopAutomaticRenewalReasonFromApp;
            public readonly string RequestDeleteAccountFromApp;
            public readonly string KeepAccount;
            public readonly string ResponseDeleteAccountRequest;
            public readonly string SuccessProcessDeleteAccountRequest;
            // reports
            public readonly string ScheduledReports;
            /// <summary>
            /// ScheduledReportsPreview and EnterpriseReportsDelete share the /Account/Reports
            /// prefix with ScheduledReports. Portfolios sits directly under /Account, and
            /// EnterpriseReports sits at the root.
            /// </summary>
            public readonly string ScheduledReportsPreview;
            public readonly string Portfolios;

            public readonly string EnterpriseReports;
            public readonly string EnterpriseReportsDelete;
            // MyTasks
            public readonly string MyTasks;

            // trial
            public readonly string MoreDetailsView;
            public readonly string MoreDetailsCompleteView;
            public readonly string MoreDetails;
            public readonly string TrialCreateAccount;
            /// <summary>
            /// IsTrialStarted and AddTrackTrialEvent are endpoints under /api on the portal base,
            /// unlike the /Trial view pages above.
            /// </summary>
            public readonly string IsTrialStarted;
            public readonly string AddTrackTrialEvent;

            
            /// <summary>
            /// Points at /api/Trial/SignIn.
            /// </summary>
            public readonly string WhyUpgradeSignIn;

            /// <summary>
            /// Survey is a page under /Survey, while WelcomeSurvey, ShouldShowSurvey and
            /// GetSurveyDetails are endpoints under /api/Survey.
            /// </summary>
            public readonly string Survey;

            public readonly string WelcomeSurvey;

            public readonly string ShouldShowSurvey;

            public readonly string GetSurveyDetails;

            /// <summary>
            /// CreateAccountStore and SignInStore are /Trial partial views built from the base.
            /// </summary>
            public readonly string CreateAccountStore;
            public readonly string SignInStore;
            public readonly string SignUpEnforcementStore = "Trial/SignUpStore";
            public readonly string SignInEnforcementStore = "Trial/SignInStore";
            public readonly string TrialLoading;

            public readonly string ManagePlan;

            public readonly string GetCampaignDetailsForTeam;
            
            /// <summary>
            /// Assigns each remaining field once from baseUrl by plain concatenation, so baseUrl
            /// must have no trailing slash or the addresses would get doubled slashes. With base B,
            /// SignIn becomes B/Account/SignIn.
            /// </summary>
            public PortalUrls(string baseUrl)
            {
                BaseUrl = baseUrl;
                
                SignIn = baseUrl + "/Account/SignIn";
                SignUp = baseUrl + "/Account/SignUp";
                Loading = baseUrl + "/Account/Loading";
                FewMoreDetails = baseUrl + "/FewMoreDetails";
                ThirdPartySignIn_Apple = baseUrl + "/ThirdPartySignIn/Apple";
                ThirdPartySignIn_Google = baseUrl + "/ThirdPartySignIn/Google";
                ThirdPartySignIn_GoogleFromApps = baseUrl + "/ThirdPartySignIn/GoogleFromApps";
                ThirdPartySignIn_Microsoft = baseUrl + "/ThirdPartySignIn/Microsoft";
                ThirdPartySignIn_LinkedIn = baseUrl + "/ThirdPartySignIn/LinkedIn";
                ThirdPartySignIn_EnterEmail = baseUrl + "/ThirdPartySignIn/EnterEmail";
                AddNewPeople = baseUrl + "/AddNewPeople";
                AddNewTeamMember = baseUrl + "/AddNewTeamMember";
                TeamMembers = baseUrl + "/TeamMembers";
                AccountTeamMembers = baseUrl + "/Account/TeamMembers";
                ForgotPassword = baseUrl + "/Account/ForgotPassword";
                PurchaseStandard = baseUrl + "/Purchase/Standard";
                PurchaseBusiness = baseUrl + "/Purchase/Business";
                RenewStandard = baseUrl + "/Purchase/RenewStandard";
                RenewBusiness = baseUrl + "/Purchase/RenewBusiness";
                Renew = baseUrl + "/Purchase/Renew";
                ThankYouPurchase = baseUrl + "/ThankYou";
                OrderRejected = baseUrl + "/OrderRejected";
                PlaceOrder = baseUrl + "/PlaceOrder";
                PurchaseOptions = baseUrl + "/Purchase/Options";
                UpgradeToBusiness = baseUrl + "/Purchase/UpgradeToBusiness";
                ProcessStripePayment = baseUrl + "/Purchase/ProcessStripePayment";
                CancelSubscription = baseUrl + "/CancelSubscriptionFromApp";
                SubscriptionCanceled = baseUrl + "/SubscriptionCanceled";
                ChangePassword = baseUrl + "/Account/ChangePasswordFromApp";
                PasswordWasChanged = baseUrl + "/Account/PasswordWasChanged";
                Billing = baseUrl + "/Billing";
                AccountBilling = baseUrl + "/Account/Billing";
                EditPaymentInformation = baseUrl + "/Billing/EditPaymentInformation";
                SavePaymentInformation = baseUrl + "/Billing/SavePaymentInformation";
                UpdatePaymentInformation = baseUrl + "/Account/Billing/UpdatePaymentMethod";
                EnableAutoRenew = baseUrl + "/Billing/EnableAutoRenew";
                ConfirmAutoRenewEnabledApp = baseUrl + "/Billing/ConfirmAutoEnabledApp";
                ConfirmAutoRenewEnabled = baseUrl + "/Billing/ConfirmAutoEnable";
                LoadingUpdatePaymentMethod = baseUrl + "/Account/Billing/LoadingUpdatePaymentMethod";
                ProcessUpdatePayment = baseUrl + "/Billing/ProcessUpdatePaymentMethod";
                OptionsForStartTrial = baseUrl + "/Account/OptionsForStartTrial";
                PaymentInfoForTrial = baseUrl + "/Account/PaymentInfoForTrial";
                StartTrial = baseUrl + "/Account/StartTrial";
                Home = baseUrl + "/Account/Home";
                AddSubscriptionsWhileInTrialPurchase = baseUrl + "/Purchase/AddSubscriptionsWhileInTrial";
                AddSubscriptionsWhileInTrialAutocompleted = baseUrl + "/AddSubscriptionsWhileInTrialAutocompleted";
                AddSubscriptionsWhileInTrial = baseUrl + "/AddSubscriptionsWhileInTrial";
                UpgradeToBusinessWhileInTrialAutocompleted = baseUrl + "/UpgradeToBusinessAutocompleted";
                UpgradeToBusinessWhileInTrial = baseUrl + "/UpgradeToBusiness";
                KeepAutoRenew = baseUrl + "/KeepAutoRenew";
                StopAutomaticRenewalFromApp = baseUrl + "/StopAutomaticRenewalFromApp";
                StopAutomaticRenewalReasonFromApp = baseUrl + "/StopAutomaticRenewalReasonFromApp";
                FewMoreDetailsLite = baseUrl + "/FewMoreDetailsLite";
                RequestDeleteAccountFromApp = baseUrl + "/RequestDeleteAccountFromApp";
                ResponseDeleteAccountRequest = baseUrl + "/ResponseDeleteAccountRequest";
                SuccessProcessDeleteAccountRequest = baseUrl + "/SuccessProcessDeleteAccountRequest";
                KeepAccount = baseUrl + "/KeepAccount";
                ScheduledReports = baseUrl + "/Account/Reports";
                ScheduledReportsPreview = baseUrl + "/Account/Reports/Preview"; 
                Portfolios = baseUrl + "/Account/Portfolios";

                EnterpriseReports = baseUrl + "/EnterpriseReports";
                EnterpriseReportsDelete = baseUrl + "/Account/Reports/DeleteEnterprise";
                // Writes the outer class's static EnterpriseReportsDesigner through its private
                // setter, which a nested class may reach. Initialize overwrites it afterwards with
                // the fixed designer address.
                EnterpriseReportsDesigner = baseUrl + "/EnterpriseReports";
                // MyTasks
                MyTasks = baseUrl + "/MyTasks";
                // trial flow
                MoreDetailsView = baseUrl + "/Trial/MoreDetailsView";
                MoreDetailsCompleteView = baseUrl + "/Trial/MoreDetailsCompleteView";
                MoreDetails = baseUrl + "/Trial/MoreDetails";
                TrialCreateAccount = baseUrl + "/Trial/CreateAccountView";
                IsTrialStarted = baseUrl + "/api/Trial/IsTrialStarted";
                AddTrackTrialEvent = baseUrl + "/api/Trial/AddTrackTrialEvent";
                WhyUpgradeSignIn = baseUrl + "/api/Trial/SignIn";
                Survey = baseUrl + "/Survey/Index";
                WelcomeSurvey = baseUrl + "/api/Survey/WelcomeSurvey";
                ShouldShowSurvey = baseUrl + "/api/Survey/ShouldShowSurvey";
                GetSurveyDetails = baseUrl + "/api/Survey/GetSurveyDetails";
                ManagePlan = baseUrl + "/ManagePlan/ManagePlanFromApp";
                CreateAccountStore = baseUrl + "/Trial/CreateAccountPartialView";
                SignInStore = baseUrl + "/Trial/TrialSignInPartialView";
                TrialLoading = baseUrl + "/Trial/Loading";

                // An endpoint under /api/Campaigns on the same base, so it also follows the beta
                // and local switches.
                GetCampaignDetailsForTeam = baseUrl + "/api/Campaigns/GetCampaignDetailsForTeam";
            }
        }
    }
}
