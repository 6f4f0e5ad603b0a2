using System;
using System.Windows;
using System.Windows.Media;
using FlickrNet;

namespace TagFlo
{

    public partial class SettingsDialog : Window
    {
        private Configuration config;
        string ApiKey = "YOUR_FLICKR_API_KEY";
        string SharedSecret = "YOUR_FLICKR_SHARED_SECRET";
        private string tempFrob;
        FlickrNet.Flickr flickr;

        public SettingsDialog(Configuration c)
        {
            this.config = c;
            InitializeComponent();
            flickr = new FlickrNet.Flickr(ApiKey, SharedSecret);
        }
        // Include methods here to handle control events such as
        // a button click.
        protected void flickrAuthButton_Click(object sender, EventArgs e)
        {
            // The frob is kept in a field because CompleteAuthButton_Click must swap this same
            // frob for a token once the user has approved access in the browser.
            tempFrob = flickr.AuthGetFrob();

            // Write access is requested because exports upload photos to the account.
            String url = flickr.AuthCalcUrl(tempFrob, AuthLevel.Write);
            System.Diagnostics.Process.Start(url); // A browser window will pop up and allow the user to authenticate in the browser.

            // Disable the authenticate button.
            flickrAuthButton.IsEnabled = false;

            // Enable the complete authentication button after launching the browser window.
            flickrCompleteButton.IsEnabled = true;
            // The darker label marks the step that is now active.
            flickrStep2Label.Foreground = Brushes.DarkGray;
            flickrStep1Label.Foreground = Brushes.LightGray;

        }

        protected void CompleteAuthButton_Click(Object sender, EventArgs e)
        {
            try
            {
                // This throws FlickrException if the user has not approved the frob in the browser
                // yet; both buttons stay disabled afterwards, so a retry means reopening the
                // dialog.
                FlickrNet.Auth auth = flickr.AuthGetToken(tempFrob); // Retrieves the authentication token.
                System.Console.WriteLine("User authenticated successfully");
                System.Console.WriteLine("Authentication token received");

                flickr.AuthToken = auth.Token;

                // The token and user details are written to the shared Configuration; the export
                // dialog checks FlickerToken to decide whether Flickr export is enabled.
                config.FlickerToken = auth.Token;
                config.FlickrUserId = auth.User.UserId;
                config.FlickrUsername = auth.User.Username;

                flickrCompleteButton.IsEnabled = false;
                flickrStep2Label.Foreground = Brushes.LightGray;
                flickrDoneLabel.Foreground = Brushes.DarkGray;

                System.Console.WriteLine("User id is " + auth.User.UserId);
            }
            catch (FlickrNet.FlickrException ex)
            {

                flickrCompleteButton.IsEnabled = false;
                flickrStep2Label.Foreground = Brushes.LightGray;
                flickrDoneLabel.Content = "Error!";
                flickrDoneLabel.Foreground = Brushes.DarkGray;

                System.Console.WriteLine("User did not authenticate you"); // User did not authenticate your application.
                System.Console.WriteLine(ex.ToString());
            }
        }
    }
}
