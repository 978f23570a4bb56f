namespace WordSearch.Desktop {

    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
    }
}
