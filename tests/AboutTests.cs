/*
 * Tests for the about box and for key handling: one drives the about form through Host, entering a
 * refused key and then removing the licence; one checks how solratec reads trial and malformed
 * keys and what loaduserkey falls back to with no licence file; one runs YEncEncoder as a
 * CryptoStream transform.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GuduSoft.ppforvs;
using Xunit;

namespace tests
{
    public class AboutTests
    {
        private const string TrialKey = "00000-00000-000000-000000,trial user";

        [Fact]
        public void WrongKeyIsRefusedAndRemoveLicenceWritesTheTrialKey()
        {
            string message = null, licensee = null;
            using (var host = Host.Start("select 1"))
            {
                // The licence file is deleted first so the test can show that a refused key writes
                // nothing, and that Remove then creates the file holding the trial key.
                File.Delete(Host.LicenceFile);
                Host.Run(host, 272,
                    Host.On<sqlppforvsAboutBox>(f => { Host.Set(f, "textKey", "12345-67890-123456-123456,somebody"); Host.Click(f, "buttonRegister"); }),
                    Host.OnMessage(m => { message = m; Assert.False(File.Exists(Host.LicenceFile)); }),
                    Host.On<sqlppforvsAboutBox>(f =>
                    {
                        Host.Click(f, "buttonRemove");
                        licensee = f.Controls.Find("labelLicensee", true)[0].Text;
                        Host.Click(f, "buttonClose");
                    }));
            }
            Assert.Equal("This key is not valid.", message);
            Assert.Equal("Licensed to: trial user", licensee);
            Assert.Equal(TrialKey, File.ReadAllText(Host.LicenceFile));
        }

        [Fact]
        public void KeyRules()
        {
            // A key whose last group has five digits instead of six gives the same licensee and
            // raw key as the trial key and likewise fails checkkey.
            foreach (string key in new[] { TrialKey, "12345-67890-123456-12345,x" })
            {
                var trial = new solratec(key);
                Assert.Equal("trial user", trial.getLicensee());
                Assert.Equal("00000-00000-000000-000000", trial.getrawkey());
                Assert.False(trial.checkkey());
            }

            var hashKey = new solratec("12345#67890-123456-123456,somebody");
            Assert.Equal("somebody", hashKey.getLicensee());
            Assert.False(hashKey.checkkey());

            // With no licence file on disk, loaduserkey replaces the key passed to the constructor
            // with the trial key.
            File.Delete(Host.LicenceFile);
            var loaded = new solratec("12345-67890-123456-123456,somebody");
            loaded.loaduserkey();
            Assert.Equal(TrialKey, loaded.getkey());
        }

        [Fact]
        public void YEncEncoderEscapesCriticalBytes()
        {
            var ms = new MemoryStream();
            var cs = new CryptoStream(ms, new YEncEncoder(), CryptoStreamMode.Write);
            cs.Write(new byte[] { 65, 214, 19, 227, 55 }, 0, 5);
            cs.Flush();
            Assert.Equal(new byte[] { 107, 61, 64, 61, 125, 61, 77, 97 }, ms.ToArray());
        }
    }
}
