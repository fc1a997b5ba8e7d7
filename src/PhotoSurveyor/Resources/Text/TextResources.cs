/*
 * A static table of parameterless methods, each returning one constant string selected by number.
 * Dialogs fetch titles, captions, menu texts and file constants through it, and the tests compare
 * the dialogs' text against the same calls. Editing a value therefore changes what is shown and
 * what the tests expect together. Numbers run from 0 to 89, then 222 and 223.
 */
namespace Resources.Text
{
    /// <summary>
    /// The program's text table. The product's own wording is not part of this source, so each
    /// method returns its own key in brackets; only values fixed by a format, a protocol or the
    /// host are given as they are.
    /// </summary>
    public static class TextResources
    {
        public static string GetString0() => "[GetString0]";
        public static string GetString1() => "[GetString1]";
        public static string GetString2() => "[GetString2]";
        public static string GetString3() => "[GetString3]";
        public static string GetString4() => "[GetString4]";
        public static string GetString5() => "[GetString5]";
        public static string GetString6() => "[GetString6]";
        public static string GetString7() => "[GetString7]";
        /// <summary>
        /// GetString8 and GetString9 surround the registered name in the main window's title when a
        /// license is valid.
        /// </summary>
        public static string GetString8() => "[GetString8]";
        public static string GetString9() => "[GetString9]";
        /// <summary>
        /// Per the tests, GetString11 is the caption of the box shown when a registration is
        /// refused or a batch run hits a file it cannot convert.
        /// </summary>
        public static string GetString10() => "[GetString10]";
        public static string GetString11() => "[GetString11]";
        /// <summary>
        /// Prefixes the license dialog's version label, which continues with major.minor, such as
        /// 1.4.
        /// </summary>
        public static string GetString12() => "[GetString12]";
        public static string GetString13() => ".";
        public static string GetString14() => "[GetString14]";
        public static string GetString15() => "[GetString15]";
        public static string GetString16() => "[GetString16]";
        public static string GetString17() => "[GetString17]";
        public static string GetString18() => "[GetString18]";
        /// <summary>
        /// GetString19 to GetString21 are the fixed delimiters of a mailto URI: the scheme, then
        /// the subject query, then the body parameter joined with an ampersand.
        /// </summary>
        public static string GetString19() => "mailto:";
        public static string GetString20() => "?subject=";
        public static string GetString21() => "&body=";
        public static string GetString22() => "[GetString22]";
        public static string GetString23() => "[GetString23]";
        public static string GetString24() => "[GetString24]";
        public static string GetString25() => "[GetString25]";
        public static string GetString26() => "[GetString26]";
        public static string GetString27() => "[GetString27]";
        public static string GetString28() => "[GetString28]";
        public static string GetString29() => "[GetString29]";
        public static string GetString30() => "[GetString30]";
        public static string GetString31() => "[GetString31]";
        public static string GetString32() => "[GetString32]";
        public static string GetString33() => "[GetString33]";
        public static string GetString34() => "[GetString34]";
        public static string GetString35() => "[GetString35]";
        public static string GetString36() => "[GetString36]";
        /// <summary>
        /// Title of the main window when no valid license is stored.
        /// </summary>
        public static string GetString37() => "[GetString37]";
        public static string GetString38() => "[GetString38]";
        public static string GetString39() => "[GetString39]";
        public static string GetString40() => "[GetString40]";
        public static string GetString41() => "[GetString41]";
        public static string GetString42() => "[GetString42]";
        public static string GetString43() => "[GetString43]";
        public static string GetString44() => "[GetString44]";
        /// <summary>
        /// Labels the license menu item; GetString89 labels the batch menu item and is also the
        /// batch dialog's caption.
        /// </summary>
        public static string GetString45() => "[GetString45]";
        /// <summary>
        /// Per the tests, leaving the source box proposes source/GetString46, or that name plus
        /// GetString47 and a number once the plain name is taken.
        /// </summary>
        public static string GetString46() => "[GetString46]";
        public static string GetString47() => "[GetString47]";
        public static string GetString48() => "[GetString48]";
        public static string GetString49() => "[GetString49]";
        public static string GetString50() => "[GetString50]";
        public static string GetString51() => "[GetString51]";
        /// <summary>
        /// Asks whether to create a missing target; answering No ends the run before the folder
        /// exists.
        /// </summary>
        public static string GetString52() => "[GetString52]";
        public static string GetString53() => "[GetString53]";
        public static string GetString54() => "[GetString54]";
        public static string GetString55() => "[GetString55]";
        /// <summary>
        /// Asks before emptying a target that holds files; GetString60 follows when the source has
        /// no JPEG files.
        /// </summary>
        public static string GetString56() => "[GetString56]";
        /// <summary>
        /// Both extensions count as JPEG input. The tests show the match ignores case, since
        /// turned.JPEG is converted.
        /// </summary>
        public static string GetString57() => ".jpg";
        public static string GetString58() => ".jpeg";
        public static string GetString59() => "[GetString59]";
        public static string GetString60() => "[GetString60]";
        public static string GetString61() => "[GetString61]";
        public static string GetString62() => "[GetString62]";
        public static string GetString63() => "[GetString63]";
        /// <summary>
        /// GetString64 is the status text after a stopped run, GetString66 is the caption of the
        /// box reporting it, and GetString72 is the stop button's idle text.
        /// </summary>
        public static string GetString64() => "[GetString64]";
        public static string GetString65() => "[GetString65]";
        public static string GetString66() => "[GetString66]";
        public static string GetString67() => "[GetString67]";
        /// <summary>
        /// Run with the target folder as its argument once a run finishes and the GetString7 box is
        /// answered Yes. It is resolved through PATH, which the tests rely on.
        /// </summary>
        public static string GetString68() => "explorer.exe";
        public static string GetString69() => "[GetString69]";
        public static string GetString70() => "[GetString70]";
        /// <summary>
        /// Extension of every converted file, whichever of the two input extensions the source file
        /// had.
        /// </summary>
        public static string GetString71() => ".jpg";
        public static string GetString72() => "[GetString72]";
        public static string GetString73() => "[GetString73]";
        public static string GetString74() => "[GetString74]";
        public static string GetString75() => "[GetString75]";
        public static string GetString76() => "[GetString76]";
        public static string GetString77() => "[GetString77]";
        public static string GetString78() => "[GetString78]";
        public static string GetString79() => "[GetString79]";
        public static string GetString80() => "[GetString80]";
        public static string GetString81() => "[GetString81]";
        public static string GetString82() => "[GetString82]";
        public static string GetString83() => "[GetString83]";
        public static string GetString84() => "[GetString84]";
        public static string GetString85() => "[GetString85]";
        public static string GetString86() => "[GetString86]";
        public static string GetString87() => "[GetString87]";
        public static string GetString88() => "[GetString88]";
        public static string GetString89() => "[GetString89]";
        /// <summary>
        /// The 32 characters of the RFC 4648 base32 alphabet, matching the license code pattern
        /// [A-Z2-7] in the tests.
        /// </summary>
        public static string GetString222() => "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
        /// <summary>
        /// Joins the five five-character groups of a license code.
        /// </summary>
        public static string GetString223() => "-";
    }
}
