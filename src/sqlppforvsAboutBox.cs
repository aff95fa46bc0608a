/*
 * An About dialog that shows the product name, the version of the package assembly and the licence
 * held in a solratec key, and lets the user register a key or remove the licence. The key is
 * loaded when the form loads, and showLicense redisplays it after each change.
 */
using System;
using System.Windows.Forms;

namespace GuduSoft.ppforvs
{
    public partial class sqlppforvsAboutBox : Form
    {
        private solratec userkey = new solratec();
        private string product_name = "SQL Pretty Printer for Visual Studio";
        private string licensed_to = "Licensed to: ";
        private string key_number = "Key number: ";
        private string key_registered = "Thank you for registering!";
        private string key_invalid = "This key is not valid.";

        public sqlppforvsAboutBox()
        {
            InitializeComponent();
        }

        private void sqlppforvsAboutBox_Load(object sender, EventArgs e)
        {
            userkey.loaduserkey();
            labelProductName.Text = product_name;
            labelVersion.Text = "Version " + typeof(ppforvs).Assembly.GetName().Version;
            showLicense();
        }

        private void showLicense()
        {
            labelLicensee.Text = licensed_to + userkey.getLicensee();
            labelKeyNumber.Text = key_number + userkey.getrawkey();
            textKey.Text = userkey.getkey();
        }

        /// <summary>
        /// Only a key that passes checkkey is saved; otherwise the saved key is loaded back.
        /// </summary>
        private void buttonRegister_Click(object sender, EventArgs e)
        {
            // The typed key replaces the one in userkey before it is checked, which is why a
            // rejected key has to be undone by loading the saved key back.
            userkey.setUserKey(textKey.Text.Trim());
            if (userkey.checkkey())
            {
                userkey.saveuserkey();
                showLicense();
                MessageBox.Show(key_registered);
            }
            else
            {
                userkey.loaduserkey();
                MessageBox.Show(key_invalid);
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // The labels and the key box are then refreshed from userkey.
            userkey.removeLicense();
            showLicense();
        }
    }
}
