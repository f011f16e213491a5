/*
 * Encryption and decryption of the BrewerUi facade. A single document with nothing else goes
 * straight to the settings dialog; otherwise the chooser asks how to go on.
 */
using BrewerUI.Encryption;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        partial void ShowCryptChoose(SettingsConnector Connector, bool Encrypt, string Encrypted, string Normal)
        {
            EnsureApplication();
            CryptChooseWindow Window = Encrypt
                ? new CryptChooseWindow(CryptChooseWindowMode.Encrypt, Encrypted, Normal, Connector)
                : new CryptChooseWindow(CryptChooseWindowMode.Decrypt, Normal, Encrypted, Connector);
            if (Window.DirectAccess)
                Window.ProcessAll();
            else
                ShowModal(Window);
        }
    }
}
