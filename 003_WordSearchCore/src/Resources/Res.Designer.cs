namespace WordSearch.Core.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Res {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Res() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WordSearch.Core.Resources.Res", typeof(Res).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AboutText {
            get {
                return ResourceManager.GetString("AboutText", resourceCulture);
            }
        }
        
        public static string AchievementUnlocked {
            get {
                return ResourceManager.GetString("AchievementUnlocked", resourceCulture);
            }
        }
        
        public static string active {
            get {
                return ResourceManager.GetString("active", resourceCulture);
            }
        }
        
        public static string AdsChangeHint {
            get {
                return ResourceManager.GetString("AdsChangeHint", resourceCulture);
            }
        }
        
        public static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }
        
        public static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }
        
        public static string BackgroundLight {
            get {
                return ResourceManager.GetString("BackgroundLight", resourceCulture);
            }
        }
        
        public static string BMblack {
            get {
                return ResourceManager.GetString("BMblack", resourceCulture);
            }
        }
        
        public static string BMfollow {
            get {
                return ResourceManager.GetString("BMfollow", resourceCulture);
            }
        }
        
        public static string BMwhite {
            get {
                return ResourceManager.GetString("BMwhite", resourceCulture);
            }
        }
        
        public static string Buy {
            get {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CanceledGen {
            get {
                return ResourceManager.GetString("CanceledGen", resourceCulture);
            }
        }
        
        public static string ClearHighscore {
            get {
                return ResourceManager.GetString("ClearHighscore", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteScore {
            get {
                return ResourceManager.GetString("ConfirmDeleteScore", resourceCulture);
            }
        }
        
        public static string Curiosity {
            get {
                return ResourceManager.GetString("Curiosity", resourceCulture);
            }
        }
        
        public static string CuriosityHint {
            get {
                return ResourceManager.GetString("CuriosityHint", resourceCulture);
            }
        }
        
        public static string Customize {
            get {
                return ResourceManager.GetString("Customize", resourceCulture);
            }
        }
        
        public static string CustomizeHint {
            get {
                return ResourceManager.GetString("CustomizeHint", resourceCulture);
            }
        }
        
        public static string Difficult {
            get {
                return ResourceManager.GetString("Difficult", resourceCulture);
            }
        }
        
        public static string Easy {
            get {
                return ResourceManager.GetString("Easy", resourceCulture);
            }
        }
        
        public static string ErrorLicence {
            get {
                return ResourceManager.GetString("ErrorLicence", resourceCulture);
            }
        }
        
        public static string ErrorMail {
            get {
                return ResourceManager.GetString("ErrorMail", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        public static string Fast {
            get {
                return ResourceManager.GetString("Fast", resourceCulture);
            }
        }
        
        public static string Faster {
            get {
                return ResourceManager.GetString("Faster", resourceCulture);
            }
        }
        
        public static string Fastest {
            get {
                return ResourceManager.GetString("Fastest", resourceCulture);
            }
        }
        
        public static string FastXHint {
            get {
                return ResourceManager.GetString("FastXHint", resourceCulture);
            }
        }
        
        public static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        
        public static string FMcolor {
            get {
                return ResourceManager.GetString("FMcolor", resourceCulture);
            }
        }
        
        public static string FMfollow {
            get {
                return ResourceManager.GetString("FMfollow", resourceCulture);
            }
        }
        
        public static string Foreground {
            get {
                return ResourceManager.GetString("Foreground", resourceCulture);
            }
        }
        
        public static string GamesX {
            get {
                return ResourceManager.GetString("GamesX", resourceCulture);
            }
        }
        
        public static string GamesXHint {
            get {
                return ResourceManager.GetString("GamesXHint", resourceCulture);
            }
        }
        
        public static string Highscore {
            get {
                return ResourceManager.GetString("Highscore", resourceCulture);
            }
        }
        
        public static string HighscoreTrophy {
            get {
                return ResourceManager.GetString("HighscoreTrophy", resourceCulture);
            }
        }
        
        public static string inactive {
            get {
                return ResourceManager.GetString("inactive", resourceCulture);
            }
        }
        
        public static string LastScore {
            get {
                return ResourceManager.GetString("LastScore", resourceCulture);
            }
        }
        
        public static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        
        public static string LevelDescription {
            get {
                return ResourceManager.GetString("LevelDescription", resourceCulture);
            }
        }
        
        public static string LoadingHint {
            get {
                return ResourceManager.GetString("LoadingHint", resourceCulture);
            }
        }
        
        public static string LookUp {
            get {
                return ResourceManager.GetString("LookUp", resourceCulture);
            }
        }
        
        public static string MailAdress {
            get {
                return ResourceManager.GetString("MailAdress", resourceCulture);
            }
        }
        
        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }
        
        public static string MouseHelp {
            get {
                return ResourceManager.GetString("MouseHelp", resourceCulture);
            }
        }
        
        public static string MouseHelpRepeated {
            get {
                return ResourceManager.GetString("MouseHelpRepeated", resourceCulture);
            }
        }
        
        public static string Newbie {
            get {
                return ResourceManager.GetString("Newbie", resourceCulture);
            }
        }
        
        public static string NewbieHint {
            get {
                return ResourceManager.GetString("NewbieHint", resourceCulture);
            }
        }
        
        public static string NewGame {
            get {
                return ResourceManager.GetString("NewGame", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoEntries {
            get {
                return ResourceManager.GetString("NoEntries", resourceCulture);
            }
        }
        
        public static string NoLicence {
            get {
                return ResourceManager.GetString("NoLicence", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OverviewLicence {
            get {
                return ResourceManager.GetString("OverviewLicence", resourceCulture);
            }
        }
        
        public static string PointsX {
            get {
                return ResourceManager.GetString("PointsX", resourceCulture);
            }
        }
        
        public static string PointsXHint {
            get {
                return ResourceManager.GetString("PointsXHint", resourceCulture);
            }
        }
        
        public static string PolicyText {
            get {
                return ResourceManager.GetString("PolicyText", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string QuitGame {
            get {
                return ResourceManager.GetString("QuitGame", resourceCulture);
            }
        }
        
        public static string QuitGameLabel {
            get {
                return ResourceManager.GetString("QuitGameLabel", resourceCulture);
            }
        }
        
        public static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        public static string RateReminder {
            get {
                return ResourceManager.GetString("RateReminder", resourceCulture);
            }
        }
        
        public static string RateReminderCheckbox {
            get {
                return ResourceManager.GetString("RateReminderCheckbox", resourceCulture);
            }
        }
        
        public static string RateReminderTitle {
            get {
                return ResourceManager.GetString("RateReminderTitle", resourceCulture);
            }
        }
        
        public static string RateText {
            get {
                return ResourceManager.GetString("RateText", resourceCulture);
            }
        }
        
        public static string RemoveAds {
            get {
                return ResourceManager.GetString("RemoveAds", resourceCulture);
            }
        }
        
        public static string ScoreLabel {
            get {
                return ResourceManager.GetString("ScoreLabel", resourceCulture);
            }
        }
        
        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string TimeLabel {
            get {
                return ResourceManager.GetString("TimeLabel", resourceCulture);
            }
        }
        
        public static string Trophies {
            get {
                return ResourceManager.GetString("Trophies", resourceCulture);
            }
        }
        
        public static string WebAdress {
            get {
                return ResourceManager.GetString("WebAdress", resourceCulture);
            }
        }
        
        public static string WikiButtonHint {
            get {
                return ResourceManager.GetString("WikiButtonHint", resourceCulture);
            }
        }
        
        public static string WL_actors {
            get {
                return ResourceManager.GetString("WL_actors", resourceCulture);
            }
        }
        
        public static string WL_adm {
            get {
                return ResourceManager.GetString("WL_adm", resourceCulture);
            }
        }
        
        public static string WL_anat {
            get {
                return ResourceManager.GetString("WL_anat", resourceCulture);
            }
        }
        
        public static string WL_auto {
            get {
                return ResourceManager.GetString("WL_auto", resourceCulture);
            }
        }
        
        public static string WL_baseball_players {
            get {
                return ResourceManager.GetString("WL_baseball_players", resourceCulture);
            }
        }
        
        public static string WL_basketball_players {
            get {
                return ResourceManager.GetString("WL_basketball_players", resourceCulture);
            }
        }
        
        public static string WL_bot {
            get {
                return ResourceManager.GetString("WL_bot", resourceCulture);
            }
        }
        
        public static string WL_cities {
            get {
                return ResourceManager.GetString("WL_cities", resourceCulture);
            }
        }
        
        public static string WL_comic_character {
            get {
                return ResourceManager.GetString("WL_comic_character", resourceCulture);
            }
        }
        
        public static string WL_comp {
            get {
                return ResourceManager.GetString("WL_comp", resourceCulture);
            }
        }
        
        public static string WL_cook {
            get {
                return ResourceManager.GetString("WL_cook", resourceCulture);
            }
        }
        
        public static string WL_de {
            get {
                return ResourceManager.GetString("WL_de", resourceCulture);
            }
        }
        
        public static string WL_econ {
            get {
                return ResourceManager.GetString("WL_econ", resourceCulture);
            }
        }
        
        public static string WL_electr {
            get {
                return ResourceManager.GetString("WL_electr", resourceCulture);
            }
        }
        
        public static string WL_en {
            get {
                return ResourceManager.GetString("WL_en", resourceCulture);
            }
        }
        
        public static string WL_es {
            get {
                return ResourceManager.GetString("WL_es", resourceCulture);
            }
        }
        
        public static string WL_fin {
            get {
                return ResourceManager.GetString("WL_fin", resourceCulture);
            }
        }
        
        public static string WL_football_players {
            get {
                return ResourceManager.GetString("WL_football_players", resourceCulture);
            }
        }
        
        public static string WL_fr {
            get {
                return ResourceManager.GetString("WL_fr", resourceCulture);
            }
        }
        
        public static string WL_geogr {
            get {
                return ResourceManager.GetString("WL_geogr", resourceCulture);
            }
        }
        
        public static string WL_mach {
            get {
                return ResourceManager.GetString("WL_mach", resourceCulture);
            }
        }
        
        public static string WL_math {
            get {
                return ResourceManager.GetString("WL_math", resourceCulture);
            }
        }
        
        public static string WL_med {
            get {
                return ResourceManager.GetString("WL_med", resourceCulture);
            }
        }
        
        public static string WL_mil {
            get {
                return ResourceManager.GetString("WL_mil", resourceCulture);
            }
        }
        
        public static string WL_min {
            get {
                return ResourceManager.GetString("WL_min", resourceCulture);
            }
        }
        
        public static string WL_movies {
            get {
                return ResourceManager.GetString("WL_movies", resourceCulture);
            }
        }
        
        public static string WL_mus {
            get {
                return ResourceManager.GetString("WL_mus", resourceCulture);
            }
        }
        
        public static string WL_music_artists {
            get {
                return ResourceManager.GetString("WL_music_artists", resourceCulture);
            }
        }
        
        public static string WL_pol {
            get {
                return ResourceManager.GetString("WL_pol", resourceCulture);
            }
        }
        
        public static string WL_pt {
            get {
                return ResourceManager.GetString("WL_pt", resourceCulture);
            }
        }
        
        public static string WL_soccer_players {
            get {
                return ResourceManager.GetString("WL_soccer_players", resourceCulture);
            }
        }
        
        public static string WL_techn {
            get {
                return ResourceManager.GetString("WL_techn", resourceCulture);
            }
        }
        
        public static string WL_textil {
            get {
                return ResourceManager.GetString("WL_textil", resourceCulture);
            }
        }
        
        public static string WL_zool {
            get {
                return ResourceManager.GetString("WL_zool", resourceCulture);
            }
        }
        
        public static string WLL_de {
            get {
                return ResourceManager.GetString("WLL_de", resourceCulture);
            }
        }
        
        public static string WLL_en {
            get {
                return ResourceManager.GetString("WLL_en", resourceCulture);
            }
        }
        
        public static string WordLists {
            get {
                return ResourceManager.GetString("WordLists", resourceCulture);
            }
        }
        
        public static string Words {
            get {
                return ResourceManager.GetString("Words", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
