/*
 * Binds two commands that pass the injected navigation service a URI to open, one from the web
 * address resource and one built from the mail address resource.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WordSearch.Core.Resources;
using WordSearch.Core.Settings;
namespace WordSearch.Core
{
    public class AboutViewModel : BindableBase
    {
        private readonly IGlobalNavigation _aboutView;
        public AboutViewModel(IGlobalNavigation aboutView)
        {
            _aboutView = aboutView;
            MailCommand = new DelegateCommand(LaunchMail);
            WebCommand = new DelegateCommand(LaunchWeb);
        }
        
        private void LaunchWeb()
        {
            _aboutView.LaunchUri(Res.WebAdress);
        }
        private void LaunchMail()
        {
            // Prefixing the mailto scheme turns the resource address into a URI that opens a mail
            // client.
            _aboutView.LaunchUri("mailto:" + Res.MailAdress);
        }
        public ICommand MailCommand { get; private set; }
        public ICommand WebCommand { get; private set; }
    }
}
