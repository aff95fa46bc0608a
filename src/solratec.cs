/*
 * Parses a license key string, checks it, and keeps it in a text file under the user's Personal
 * folder. setUserKey splits the key into a 25-character raw part and a licensee name, and from the
 * raw part derives a base key and a five-character name code. The getters and checkkey read these
 * derived fields, and both constructors and loaduserkey call setUserKey so they are filled.
 * checkkey passes when the name code matches an MD5-derived code for the licensee (skipped if
 * index 5 holds '#') and the base key, run through getlockbykey, equals an entry of locks.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GuduSoft.ppforvs
{
    class solratec
    {
        /// <summary>
        /// Full key as given, including whatever follows index 25.
        /// </summary>
        private string userkey;
        private string flicensee;
        private string rawkey;
        private string basekey;
        private string usernamekey;


        /// <summary>
        /// Accepted lock values. checkkey succeeds only when getlockbykey of the base key compares
        /// equal to one of these entries; their order matters only in where the search stops.
        /// </summary>
        private static string[] locks = {
 "\\[ZaW`_[_W[a[b`W_^ZZ",                     "]bc]WZ[__W`aabZWaZb^",
 "_`acW]ac_W[b]a`Wba`b",                     "a^`_Wa^]_W`bca[WZ^_\\",
 "c\\_[W[Za_W[c_``W\\[]`",                     "[Z]bW^a[_WaZ[`[W]b\\Z",
 "\\b\\^Wb]__W\\Za_aW__Z]",                     "^`[ZW[cc`Wa[]_[Wa[ba",
 "`]caW_`]_W\\[c^aWbba[",                     "b[b]Wc\\a_Wa\\_^\\WZ___",
 "cc`cW\\c[`W\\][]aW\\\\]c",                     "[a_`W`___Wa]a]\\W]c\\]",
 "]_^\\WZ[c`W\\^]\\bW_`Za",                     "_]\\bW]b]`Wa^c\\\\Wa\\cZ",
 "a[[^Wa^a_W\\__[bWbca^",                     "bcZ[W[[[`Wa`[[]WZ`_c",
 "Z`bbW^a_`W\\`aZbW\\]^\\",                     "\\^a^Wb]c`Waa]Z]W^Z\\`",
 "^\\`ZW\\Z]`W\\abcbW_a[Z",                     "`Z^`W_`a`Wab^c]Wa]c]",
 "ab]\\Wc][`W\\cZbcWcZaa",                     "c`[bW\\c_`Wac`b]WZa`\\",
 "[^Z`W`_c`W]Z\\acW\\^^_",                     "][c\\WZ\\]aWbZba^W^[\\c",
 "^cabW]ba`W][^`cW_b[]",                     "`a`^Wa_[`Wb\\Z`^Wa^c`",
 "b__ZW[[_aW]\\``ZWc[bZ",                     "Z]]aW^acaWb]\\_^WZb`_",
 "\\[\\]Wb^]`W]]b_ZW\\_^b",                     "]c[ZW\\ZaaWb^^^_W^\\]\\",
 "_`c`W_a[aW]_Z^ZW_c[`",                     "a^b\\Wc]_`Wb_`]_Wa_cc",
 "c\\`bW\\ccaW]`\\]ZWc\\b]",                     "[Z__W``]aWb`b\\_WZc`b",
 "\\b^[WZ\\aaW]a^\\[W\\`_[",                     "^`\\aW]c[aWbbZ[_W^]]_",
 "`^[^Wa__aW]b`[[W`Z[c",                     "b\\ZZW[[caWbc\\Z`WaaZ\\",
 "ccb`W^b]aW]cbZ[Wc]b`",                     "[aa]Wb^aaWcZ]c`W[Za[",
 "]__cW\\[[bW^Zcc\\W\\a_^",                     "_]^_W_a_aWc[_b`W^^]b",
 "a[][Wc]caW^\\[b\\W`[\\\\",                     "bc[aW]Z]bWc\\aaaWabZ_",
 "ZaZ_W``aaW^]]a\\Wc^bc",                     "\\^c[WZ][bWc]c`aW[[a^",
 "^\\aaW]c_bW^^_`]W\\b_a",                     "`Z`]Wa_caWc_[_aW^_^[",
 "ab^cW[\\]bW^_a_]W`\\\\_",                     "c^_^W^[]`W[c_]aWacZ`",
 "[\\^[Waaa`WaZ[]\\Wc_cZ",                     "]Z\\aW[^[`W\\Za\\aW[\\a^",
 "^b[]W_Z_`Wa[]\\\\W\\c_b",                     "`_ccWb`c`W\\[c[bW^`^\\",
 "b]b`W\\]]aWa\\_[\\W`]\\_",                     "Z[a]W_ca`W\\][ZbWbZZc",
 "[c_cWc`[`Wa]aZ]Wc`c]",                     "]a^_W]\\_aW\\^\\cbW[]aa",
 "__][W`bc`Wa^bc]W]Z`[",                     "a][aWZ_]aW\\_^bcW^a^_",
 "c[Z]W^[aaWa`Zb]W`^\\c",                     "Zbc[Wab[`W\\``acWb[[\\",
 "\\`aaW[^_aWaa\\a^Wcac`",                     "^^`]W_ZcaW\\ab`cW[^b[",
 "`\\^cWba]`Wab^`^W][`^",                     "bZ]_W\\]aaW\\cZ`ZW^b^b",
 "cb\\[W`Z[aWac`_^W`_]\\",                     "[`ZbWc`_aW]Z\\_ZWb\\[_",
 "]]c_W]\\caWbZb^^Wcbcc",                     "_[b[W`c]aW][^^ZW[_b^",
 "`c`aWZ_abWb\\Z]_W]\\`a",                     "ba_]W^\\[aW]\\`]ZW^c_[",
 "Z_^ZWab_aWb]\\\\_W``]_",                     "\\]\\`W[^cbW]]b\\[Wb][b",
 "^[[\\W_[]aWb^^[_WZZZ]",                     "_bcbWbaaaW]_Z[[W[`ba",
 "a`b_W\\^[bWb_`Z`W]]aZ",                     "c^a[W`Z_bW]`\\Z[W_Z_^",
 "[\\_bWc`caWb`ac`W`a]b",                     "]Z^^W]]]bW]a]c\\Wb^\\[",
 "^b]ZW`cabWbacb`WZ[Z`",                     "``[`WZ`[bW]b_b\\W[acZ",
 "b^Z\\W^\\_bWbc[a`W]^a]",                     "Z[cZWabcbW]caa\\W_[_a",
 "[ca`W[_]bWcZ]`aW`b^[",                     "]a`\\W_[abW^Zc`\\Wb_\\^",
 "__^bWbb[bWc[__aWZ\\Zc",                     "a]]^W\\^_cW^\\[_]W[bc]",
 "c[\\ZW`ZcbWc\\a^aW]_a`",                     "ZcZaWca]bW^]]^]W_\\`Z",
 "\\`c^W]]acWc]c]bW`c^^",                     "^^bZWaZ[bW^^_]]Wb`\\a",
 "`\\``WZ`_cWc_[\\bWZ][\\",                     "bZ_\\W^\\ccW^_a\\^W[cc`",
 "cb]bWac]bWc`][bW]`ac",                     "[`\\_W[_acW^`c[^W_]`]",
 "]^[[W_\\[cWca_ZcWaZ^a",                     "_[cbWbb_cW^b[Z^Wba]Z",
 "a`[`WaZ^bWc^`_^W^^_c",                     "c^Z\\WZ`bcW^_\\_ZW`[^\\",
 "[[bcW^]\\bWc_b^^Wab\\`",                     "\\ca`Wac`bW^`^^ZWc_[Z",
 "^a`\\W[`ZcWcaZ]_W[[c^",                     "`_^bW_\\^bW^a`]ZW\\bab",
 "b]]^WbbbbWcb\\\\_W^_`\\",                     "Z[\\[W\\_\\cW^bb\\[W`\\^_",
 "[cZaW`[`cWcc^[_Wac\\c",                     "]`c]WcbZbW_ZZ[[Wc`[]",
 "_^bZW]^^cWZZ`ZaW[\\ca",                     "a\\``WaZbcW_[\\Z[W\\cb[",
 "cZ_\\WZa\\cWZ[acaW^``_",                     "Zb]cW^]`cW_\\]c\\W`]^b",
 "\\`\\_WbZZcWZ\\cbaWbZ]\\",                     "^^[[W[`^cW_]_b\\Wca[`",
 "`[caW_\\bcWZ^[abW[^ZZ",                     "acb]Wbc\\cW_^aa\\W]Zb^",
 "caaZW\\_`cWZ_]`bW^a`b",                     "[__aW`\\ZcW__c`\\W`^_[",
 "]]^]Wcb^cWZ`__bWb[]_",                     "_[\\cW]^cZW_a[_]Wcb[c",
 "`c[_Wa[\\cWZaa^bW[_Z]",                     "baZ[WZaaZW_b]^]W][ba",
 "Z^bbW^^[ZWZbc]cW^ba[",                     "\\\\a_WbZ^cW_c_]]W`__^",
 "^Z`[W[`cZW[Z[\\cWb\\]b",                     "_b^aW_]]ZW`Za\\^Wcc\\\\",
 "a`]]Wbc`cW[[][cW[`Z`",                     "c^[cW\\`[ZW`[c[^W]\\cZ",
 "[\\Z`W`\\_ZW[\\_[ZW^ca^",                     "\\cc\\WcbcZW`][Z^W``_a",
 "^aacW]_]ZW[]aZZWb]^[",                     "`_`_Wa[aZW`^\\c^WZZ\\`",
 "b]_[WZb[[W[^bcZW[a[Z",                     "Z[]bW^^_ZW`_^b_W]]c]",
 "[c\\^WbZcZW[`ZbZW_Zaa",                     "]a[ZW[a][W```a_W`a`[",
 "_^c`W_]aZW[a\\a[Wb^^^",                     "a\\b]WcZ[ZW`ab`_WZ[\\c",
 "cZ`cW\\`_[W[b^`[W[b[]",                     "Zb_`W`\\c[W`cZ_`W]^c`",
 "\\`^\\Wcc]ZW[c`_[W_[bZ",                     "^^\\bW]_a[WaZ\\^`W`b`^",
 "`\\[^Wa\\[[W\\Zb^\\Wb_^a",                     "bZZZWZb_[Wa[^]`WZ\\]\\",
 "cabaW^^c[W\\\\Z]\\W[c[`",                     "[_a^Wb[][Wa\\`\\aW]_cc",
 "]]`ZW[aa[W\\]\\\\\\W_\\b]",                     "_`\\ZW`cZ\\W`^a[ZWa^[c",
 "a^Z`WZ_^]W[_]Z_Wc[Z]",                     "c[c\\W^[b]W`_cZZWZabb",
 "ZcacWab\\\\W[`^c`W\\^a[",                     "\\a``W[^`]W`aZcZW^[__",
 "^__\\W_[Z]W[a`b`W_b]c",                     "`]]bWba^\\W`b\\b[Wa_\\\\",
 "b[\\^W\\]b]W[bba`Wc\\Z`",                     "cc[ZW`Z\\]W`c^a[WZbc[",
 "[`caWc``\\W\\ZZ`aW\\_a^",                     "]^b]W]]Z]WaZ``[W^\\_b",
 "_\\aZW`c^]W\\[\\_aW_c^\\",                     "aZ_`WZ_b^Wa[b_\\Wa`\\_",
 "bb^\\W^\\\\]W\\\\^^aWc]Zc",                     "Z`\\cWab`]Wa]Z^\\WZcc^", "\\^[_W[_Z^W\\]`]aW\\`aa", "^\\Z[W_[^]Wa^\\]\\W^]`[",
                                                      "_cbaWbab]W\\^b\\bW`Z^_", "aaa^W\\^\\^Wa_^\\\\Waa\\b",
 "c_`ZW`Z`]W\\`Z[bWc^[\\",                     "[]^aWcaZ]Wa``[]W[Zca",
 "][]]W]]^^W\\a\\ZbW\\abZ",                     "^c[cW`cb^WaabZ]W^^`^",
 "`aZ_WZ`\\^W\\b]ccW`[^b",                     "b^c[W^\\`^Wabcc]Wab][",
 "Z\\acWacZ^W\\c_bcWc_[_",                     "\\Z`_W[_^^WbZ[b^W[\\ZZ",
 "]b_[W_[b^W]ZaacW\\bb]",                     "_`]aWbb\\^Wb[]a^W^_`a",
 "a^\\]W\\^`^W][c`cW`\\_[",                     "c\\ZcW`[Z^Wb\\_`^Wac]^",
 "Zcc`Wca^^W]][`ZWc`[b",                     "\\ab]W]]b_Wb]a_^W[]Z]",
 "^_`cWaZ\\^W]^]_ZW\\cb`",                     "`]__WZ``_Wb^c^_W^`aZ",
 "b[^[W^]Z_W]__^ZW`]_^",                     "cc\\aWac^^Wb`[]_WbZ]a",
 "[a[^W[_b_W]`a][Wca\\[",                     "]_ZZW_\\\\_Wba]\\_W[^Z`",
 "_\\b`Wbb`^W]ac\\[W]Zbc",                     "aZa]W\\_Z_Wbb_[`W^aa]",
 "bb_cW`[^_W]c[[[W`^_a",                     "Z`^`Wcab_WbcaZ`Wb[^Z",
 "\\^]\\W]^\\_W^Z]Z\\Wcb\\^",                     "^\\[bWaZ`_WcZbc`W[_Zc",
 "`ZZ^WZaZ`W^[^c\\W][c\\",                     "aacZW^]^_Wc\\Zb`W^ba`",
 "c_aaWacb_W^\\`b\\W`_`Z",                     "[]`^W[`\\`Wc]\\aaWb\\^]",
 "ZZb_W]]\\ZW``cZ]W[]Zb",                     "[ba\\W`c`ZW[a^ccW\\cc\\",
 "]`_bWZ`Z[W`bZc]W^`a_",                     "_^^^W^\\^ZW[b`bcW`]_c",
 "a\\]ZWabbZW`c\\b^WbZ^]",                     "cZ[`W[_\\[W[cbacWca\\`",
 "ZbZ]W_[`ZWaZ^a^W[^[["
        };

        /// <summary>
        /// Hashes a fixed prefix plus the lowercased name with MD5 over Encoding.Default bytes,
        /// writes the 16 digest bytes as 32 lowercase hex digits, and returns the five digits at
        /// indexes 21 to 25. Because Encoding.Default depends on the platform, a name with
        /// non-ASCII characters can produce different bytes, and so a different code, on another
        /// machine.
        /// </summary>
        string generateUserMd5(string username)
        {
            string keyraw = "I love sql pretty printer, yeah!";
            MD5CryptoServiceProvider myMD5CSP = new MD5CryptoServiceProvider();
         
            byte[] encryptedBytes = myMD5CSP.ComputeHash(Encoding.Default.GetBytes(keyraw + username.ToLower()));
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < encryptedBytes.Length; ++i)
            {
                stringBuilder.AppendFormat("{0:x2}", encryptedBytes[i]);
            }

            return stringBuilder.ToString().Substring(21, 5);
        }

        /// <summary>
        /// Splits a key of the form raw part (25 characters), one separator character, then
        /// licensee name, into the fields read by checkkey and the getters.
        /// </summary>
        public void setUserKey(string str)
        {
            userkey = str;

            // A usable key needs the 25 raw characters, the separator and at least one licensee
            // character. Anything shorter gets placeholder trial values instead of failing in
            // Substring.
            if (userkey.Length < 27)
            {
                rawkey = "00000-00000-000000-000000";
                basekey = "0000-0000-00000-0000";
                usernamekey = "12345";
                flicensee = "trial user";
                return;
            }

            // Only the first 25 characters are sliced below, so a longer raw section would spill
            // into the licensee.
            rawkey = userkey.Substring(0, rawkey_len);

            // For a raw part laid out as AAAAA-BBBBB-CCCCCC-DDDDDD, with dashes at indexes 5, 11
            // and 18, this takes indexes 1-4, 7-10, 13-17 and 20-23, giving AAAA-BBBB-CCCCC-DDDD.
            basekey = rawkey.Substring(one_start_pos, one_len) + "-" +
                      rawkey.Substring(two_start_pos, two_len) + "-" +
                      rawkey.Substring(three_start_pos, three_len) + "-" +
                      rawkey.Substring(four_start_pos, four_len);


            // Takes indexes 0, 6, 12, 19 and 24: the first character of each group plus the last
            // character of the fourth. With the slices above, each of the 22 non-dash characters
            // of the raw part feeds exactly one of basekey or usernamekey.
            usernamekey = rawkey.Substring(one_start_pos - 1, userkeyname_single_len) +
                          rawkey.Substring(two_start_pos - 1, userkeyname_single_len) +
                          rawkey.Substring(three_start_pos - 1, userkeyname_single_len) +
                          rawkey.Substring(four_start_pos - 1, userkeyname_single_len) + 
                          rawkey.Substring(rawkey_len-1, userkeyname_single_len);

            // Starts at index 26, so the character at index 25 is dropped whatever it is. For a
            // key of length 30 this keeps the last 4 characters.
            flicensee = userkey.Substring(rawkey_len + 1, userkey.Length - (rawkey_len+1));
        }

        /// <summary>
        /// Starts from the fallback key; loaduserkey or setUserKey can replace it later.
        /// </summary>
        public solratec(  )
        {
            setUserKey(default_key);
        }

        public solratec( string userkey )
        {
            setUserKey(userkey);
        }

        public string getLicensee()
        {
            return flicensee;
        }

        public string getrawkey()
        {
            return rawkey;
        }

        public string getkey()
        {
            return userkey;
        }

        /// <summary>
        /// Resets to the fallback key and writes it to the file, so a later loaduserkey reads the
        /// fallback back.
        /// </summary>
        public void removeLicense()
        {
            setUserKey(default_key);
            saveuserkey();
        }

        /// <summary>
        /// The licensee is lowercased here and again inside generateUserMd5, and the comparison
        /// ignores case. Neither the name's case nor the case of the hex digits changes the result.
        /// </summary>
        private bool validateUsername()
        {
            return generateUserMd5(getLicensee().ToLower()).Equals(usernamekey,StringComparison.CurrentCultureIgnoreCase);
        }

        public bool checkkey()
        {
            Boolean flag = false;

            // Index 5 is where the first dash sits in the usual layout. A '#' there skips the
            // licensee check, so only the base key is tested.
            if (rawkey.Substring(5, 1) != "#")
            {
                if (!validateUsername())
                {
                    return flag;
                }
            }

            // The lock is computed once and then compared with each table entry.
            string lock_us = getlockbykey(basekey);

            // Stops at the first entry that compares equal. No match leaves flag false.
            for (int i = 0; i < locks.Length; i++)
            {
                if (lock_us.CompareTo(locks[i]) == 0)
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Overwrites sqlppforvs_lic.txt in the Personal folder with the full key, licensee
        /// included. Any error, whether from resolving the path or from writing, is swallowed, so
        /// callers get no sign of failure.
        /// </summary>
        public void saveuserkey()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "sqlppforvs_lic.txt");
                try
                {
                    File.WriteAllText(path, userkey);
                }
                catch (Exception e1)
                {

                }
            }
            catch (Exception e)
            {


            }
        }

        /// <summary>
        /// Resets to the fallback key first, so the object holds it even if reading fails. Only the
        /// first line of the file is used, trimmed, and a line shorter than 27 characters becomes
        /// the trial placeholders through setUserKey.
        /// </summary>
        public void loaduserkey()
        {
            setUserKey(default_key);

            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                        "sqlppforvs_lic.txt");
        try
        {
            using (StreamReader sr = new StreamReader(path))
            {
                // On an empty file ReadLine gives null, Trim then throws, and the catch below
                // restores the fallback key.
                setUserKey(sr.ReadLine().Trim());
            }

        }
        catch (Exception e1)
        {
            setUserKey(default_key);
        }
    }
    catch (Exception e)
    {

        // Reached when the folder path itself cannot be resolved. It ends in the same state as a
        // read failure.
        setUserKey(default_key);
    }
}

        /// <summary>
        /// Writes the key through a CryptoStream that uses YEncEncoder as its transform into a
        /// memory buffer, then reads the buffer back as text. The result is what checkkey compares
        /// against locks.
        /// </summary>
        private string getlockbykey(String key)
        {
            MemoryStream ms = new MemoryStream();
            YEncEncoder clef = new YEncEncoder();

            CryptoStream cs = new CryptoStream(ms, clef, CryptoStreamMode.Write);
            StreamWriter sw = new StreamWriter(cs);

            sw.Write(key);
            // The writer buffers characters, so it has to be flushed before anything reaches the
            // transform and the memory stream.
            sw.Flush();
            cs.Flush();

            // Writing left the position at the end. Rewinding to 0 lets the reader see everything
            // the transform produced.
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms);
            return sr.ReadToEnd();
        }


        /// <summary>
        /// Slice positions for setUserKey. They assume groups of 5, 5, 6 and 6 characters with
        /// dashes at indexes 5, 11 and 18, and each start position is one past the name-code
        /// character taken at start minus one.
        /// </summary>
        static private int rawkey_len = 25;

        static private int one_start_pos = 1;
        static private int one_len = 4;

        static private int two_start_pos = 7;
        static private int two_len = 4;

        static private int three_start_pos = 13;
        static private int three_len = 5;

        static private int four_start_pos = 20;
        static private int four_len = 4;

        static private int userkeyname_single_len = 1;

        /// <summary>
        /// Fallback key used by the parameterless constructor, removeLicense and every failure path
        /// of loaduserkey.
        /// </summary>
        static private string default_key = "00000-00000-000000-000000,trial user";

    }
}
