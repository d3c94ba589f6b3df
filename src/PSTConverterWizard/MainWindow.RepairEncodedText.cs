/*
 * Rewrites a string in place in one of two mutually exclusive modes, each chosen by looking for
 * marker entries fetched from StringTable by numeric key. In the first mode, runs that sit between
 * a start entry and an end entry are decoded from Base64 as UTF-8 and joined back with the literal
 * text around them; then, if a further entry is present, a long fixed chain of substring
 * replacements runs. In the second mode, a different entry gates a second replacement chain, and
 * many of its outputs are the same table entries the first chain produces. All patterns come from
 * the table, so the table's contents decide the outcome. The only state is the ref parameter, and
 * every exception is swallowed, so the caller gets value as far as processing got.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO.Compression;
using System.Drawing.Drawing2D;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns nothing and reports no failure: the caller only sees the final string. The
        /// method reads no instance state of the form. Because value is passed by ref, each
        /// assignment below is visible to the caller at once, including the partial results left
        /// behind when an exception ends the method early.
        /// </summary>
        private void RepairEncodedText(ref string value)
        {
            // This try catches everything and ends the method silently, and the steps already
            // applied stay in value. A null value throws at the first IndexOf and comes back
            // unchanged as null.
            try
            {
                // Both checks are ordinal and ignore case. Only entry 25123 leads to decoding, so
                // a string that contains 25091 or 25112 but not 25123 skips straight to the
                // replacement gate further down. The else branch runs only when neither entry
                // occurs.
                if (value.IndexOf(StringTable.Get(25091), 0, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    value.IndexOf(StringTable.Get(25112), 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Collects the decoded output, together with the literal gaps that are kept,
                    // in left-to-right order. It stays empty until the first successful decode.
                    // The blank-gap rule, the empty check before appending and the final prepend
                    // all depend on that.
                    string text = "";
                    // This inner try keeps decoding failures apart from the replacement stage. If
                    // decoding fails, value is rebuilt in the catch, and the gate check after it
                    // still runs, so replacements can apply to partly decoded text.
                    try
                    {
                        if (value.IndexOf(StringTable.Get(25123), 0, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // This starting value is never read, because each pass of the loop
                            // assigns offset before using it.
                            int offset = 0;

                            // The search starts at index 0 on every pass because value is cut down
                            // to its unread tail at the end of each pass. Index 0 is therefore
                            // always the first character not yet consumed. The loop stops when no
                            // start entry remains, at the break, or when an exception leaves the
                            // inner try.
                            while (value.IndexOf(StringTable.Get(25123), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Repeats the loop condition's search to get the position of the
                                // first remaining start entry.
                                offset = value.IndexOf(StringTable.Get(25123), 0, StringComparison.OrdinalIgnoreCase);

                                // This search for the end entry starts at offset, not at the start
                                // of the payload. It uses IndexOf(string, int), which compares
                                // with the current culture and is case-sensitive, unlike the
                                // start-entry search.
                                var end = value.IndexOf(StringTable.Get(25144), offset);
                                if (end != -1)
                                {
                                    // The payload starts ten characters after the start match and
                                    // runs up to the end match, so the code depends on the start
                                    // entry being ten characters long. If end is less than offset
                                    // + 10, the length passed to Substring is negative and it
                                    // throws. That exception lands in the catch below.
                                    string base64 = value.Substring(offset + 10, end - (offset + 10));
                                    // Text that is not valid Base64 makes FromBase64String throw a
                                    // FormatException, which is handled by the inner catch.
                                    var bytes = Convert.FromBase64String(base64);
                                    // Encoding.UTF8.GetString does not throw on invalid byte
                                    // sequences. It puts U+FFFD in their place, so a bad UTF-8
                                    // payload still produces a piece of text.
                                    String decoded = Encoding.UTF8.GetString(bytes);
                                    // The gap is the literal text between the previous end entry
                                    // (or the start of the string) and this start entry. It is
                                    // taken from the current value, which by now holds only the
                                    // unread tail.
                                    string gap = value.Substring(0, offset);
                                    if (text.Length > 0 && gap.Trim().Length == 0)
                                        gap = ""; // white space between two encoded words is dropped
                                    // Example, taking the start entry M as ten characters and the
                                    // end entry E as two, as the offsets require. For
                                    // "x"+M+"SGk="+E+" "+M+"IQ=="+E+" z", pass one decodes "Hi",
                                    // keeps gap "x" and sets text to "xHi". Pass two drops the
                                    // blank gap, so text becomes "xHi!" and value becomes " z".
                                    // The result is "xHi! z".
                                    string piece = gap + decoded;

                                    if (text == "")
                                    {
                                        text = piece;
                                    }
                                    else
                                    {
                                        text = text + piece;
                                    }
                                    // Skips the end match plus one more character, so the end
                                    // entry is treated as two characters long. If end + 2 is past
                                    // the length of value, Substring throws and the inner catch
                                    // takes over. If it equals the length exactly, value becomes
                                    // empty and the next loop test ends the loop.
                                    value = value.Substring(end + 2);
                                }
                                else
                                {
                                    // A start entry with no end entry after it stops the decoding.
                                    // That entry and everything after it stay in value undecoded
                                    // and are placed after the decoded text.
                                    break;
                                }
                            }

                            // If nothing was decoded, for example because the first start entry
                            // had no end entry, value is left exactly as it was. Otherwise the
                            // decoded text goes in front of whatever tail is left.
                            if (text.Length > 0)
                            {
                                value = text + value;
                            }
                        }
                    }
                    catch
                    {
                        // When a pass fails, text holds the earlier pieces and value has not yet
                        // been cut, so the failed run is kept verbatim, gap included. In the
                        // example, if the second payload were "I?==", the result would be "xHi"+"
                        // "+M+"I?=="+E+" z". If the first pass fails, text is empty and value is
                        // unchanged.
                        value = text + value;
                    }
                    // The replacement chain runs only if entry 25149 is present, whether decoding
                    // succeeded, failed or never started. This search is case-sensitive and
                    // culture-based, unlike the ordinal, case-insensitive checks above.
                    if (value.IndexOf(StringTable.Get(25149), 0) >= 0)
                    {
                        // The steps run strictly in order, each on the output of the one before.
                        // String.Replace(string, string) is ordinal and case-sensitive, and it
                        // replaces every non-overlapping occurrence from left to right. A later
                        // pattern can match text an earlier step produced, so reordering,
                        // inserting or removing a step can change the result.
                        value = value.Replace(StringTable.Get(25152), "");
                        // String.Replace throws if its search string is null or empty. The outer
                        // catch then ends the method, and value keeps the steps that have already
                        // run.
                        value = value.Replace(StringTable.Get(25165), StringTable.Get(25178));
                        value = value.Replace(StringTable.Get(25181), StringTable.Get(25194));
                        value = value.Replace(StringTable.Get(25197), StringTable.Get(25210));
                        value = value.Replace(StringTable.Get(25213), StringTable.Get(25226));
                        value = value.Replace(StringTable.Get(25229), StringTable.Get(25242));
                        value = value.Replace(StringTable.Get(25245), StringTable.Get(25258));
                        value = value.Replace(StringTable.Get(25261), StringTable.Get(25274));
                        value = value.Replace(StringTable.Get(25277), StringTable.Get(25290));
                        value = value.Replace(StringTable.Get(25293), StringTable.Get(25306));
                        value = value.Replace(StringTable.Get(25309), StringTable.Get(25322));
                        value = value.Replace(StringTable.Get(25325), StringTable.Get(25338));
                        value = value.Replace(StringTable.Get(25341), StringTable.Get(25354));
                        // Replacing with an empty string deletes the pattern. This includes
                        // occurrences that the earlier steps created, because it runs after them.
                        value = value.Replace(StringTable.Get(25357), "");
                        value = value.Replace(StringTable.Get(25370), StringTable.Get(25383));
                        value = value.Replace(StringTable.Get(25386), StringTable.Get(25399));
                        value = value.Replace(StringTable.Get(25402), StringTable.Get(25415));
                        value = value.Replace(StringTable.Get(25418), StringTable.Get(25431));
                        value = value.Replace(StringTable.Get(25434), StringTable.Get(25447));
                        value = value.Replace(StringTable.Get(25450), StringTable.Get(25463));
                        value = value.Replace(StringTable.Get(25466), StringTable.Get(25479));
                        value = value.Replace(StringTable.Get(25482), StringTable.Get(25495));
                        value = value.Replace(StringTable.Get(25498), StringTable.Get(25511));
                        value = value.Replace(StringTable.Get(25514), StringTable.Get(25527));
                        value = value.Replace(StringTable.Get(25530), StringTable.Get(25543));
                        value = value.Replace(StringTable.Get(25546), StringTable.Get(25559));
                        value = value.Replace(StringTable.Get(25562), StringTable.Get(25575));
                        value = value.Replace(StringTable.Get(25578), StringTable.Get(25591));
                        value = value.Replace(StringTable.Get(25594), StringTable.Get(25607));
                        value = value.Replace(StringTable.Get(25610), StringTable.Get(25623));
                        value = value.Replace(StringTable.Get(25626), StringTable.Get(25639));
                        value = value.Replace(StringTable.Get(25642), StringTable.Get(25655));
                        value = value.Replace(StringTable.Get(25658), StringTable.Get(25671));
                        value = value.Replace(StringTable.Get(25674), StringTable.Get(25687));
                        value = value.Replace(StringTable.Get(25690), StringTable.Get(25703));
                        value = value.Replace(StringTable.Get(25706), StringTable.Get(25719));
                        value = value.Replace(StringTable.Get(25722), StringTable.Get(25735));
                        value = value.Replace(StringTable.Get(25738), StringTable.Get(25751));
                        value = value.Replace(StringTable.Get(25754), StringTable.Get(25767));
                        value = value.Replace(StringTable.Get(25770), StringTable.Get(25783));
                        value = value.Replace(StringTable.Get(25786), StringTable.Get(25799));
                        value = value.Replace(StringTable.Get(25802), StringTable.Get(25815));
                        value = value.Replace(StringTable.Get(25818), StringTable.Get(25831));
                        value = value.Replace(StringTable.Get(25834), StringTable.Get(25847));
                        value = value.Replace(StringTable.Get(25850), StringTable.Get(25863));
                        value = value.Replace(StringTable.Get(25866), StringTable.Get(25879));
                        value = value.Replace(StringTable.Get(25882), StringTable.Get(25895));
                        value = value.Replace(StringTable.Get(25898), StringTable.Get(25911));
                        value = value.Replace(StringTable.Get(25914), StringTable.Get(25927));
                        // The output entry here, 25943, is also the output of the second chain's
                        // step for 28782. This is one of many outputs the two chains share, so
                        // both modes map different input forms onto the same set of results.
                        value = value.Replace(StringTable.Get(25930), StringTable.Get(25943));
                        value = value.Replace(StringTable.Get(25946), StringTable.Get(25959));
                        value = value.Replace(StringTable.Get(25962), StringTable.Get(25975));
                        value = value.Replace(StringTable.Get(25978), StringTable.Get(25991));
                        value = value.Replace(StringTable.Get(25994), StringTable.Get(26007));
                        value = value.Replace(StringTable.Get(26010), StringTable.Get(26023));
                        // Another deletion in the middle of the chain. Its place in the order
                        // decides whether later patterns can see text that was joined together by
                        // the removal.
                        value = value.Replace(StringTable.Get(26026), "");
                        value = value.Replace(StringTable.Get(26039), StringTable.Get(26052));
                        value = value.Replace(StringTable.Get(26055), StringTable.Get(26068));
                        value = value.Replace(StringTable.Get(26071), StringTable.Get(26084));
                        value = value.Replace(StringTable.Get(26087), StringTable.Get(26100));
                        value = value.Replace(StringTable.Get(26103), StringTable.Get(26116));
                        value = value.Replace(StringTable.Get(26119), StringTable.Get(26132));
                        value = value.Replace(StringTable.Get(26135), StringTable.Get(26148));
                        value = value.Replace(StringTable.Get(26151), StringTable.Get(26164));
                        value = value.Replace(StringTable.Get(26167), StringTable.Get(26180));
                        value = value.Replace(StringTable.Get(26183), StringTable.Get(26196));
                        value = value.Replace(StringTable.Get(26199), StringTable.Get(26212));
                        value = value.Replace(StringTable.Get(26215), StringTable.Get(26228));
                        value = value.Replace(StringTable.Get(26231), StringTable.Get(26244));
                        value = value.Replace(StringTable.Get(26247), StringTable.Get(26260));
                        value = value.Replace(StringTable.Get(26263), StringTable.Get(26276));
                        value = value.Replace(StringTable.Get(26279), StringTable.Get(26292));
                        value = value.Replace(StringTable.Get(26295), StringTable.Get(26308));
                        value = value.Replace(StringTable.Get(26311), StringTable.Get(26324));
                        value = value.Replace(StringTable.Get(26327), StringTable.Get(26340));
                        value = value.Replace(StringTable.Get(26343), StringTable.Get(26356));
                        value = value.Replace(StringTable.Get(26359), StringTable.Get(26372));
                        value = value.Replace(StringTable.Get(26375), StringTable.Get(26388));
                        value = value.Replace(StringTable.Get(26391), StringTable.Get(26404));
                        value = value.Replace(StringTable.Get(26407), StringTable.Get(26420));
                        value = value.Replace(StringTable.Get(26423), StringTable.Get(26436));
                        value = value.Replace(StringTable.Get(26439), StringTable.Get(26452));
                        value = value.Replace(StringTable.Get(26455), StringTable.Get(26468));
                        value = value.Replace(StringTable.Get(26471), StringTable.Get(26484));
                        value = value.Replace(StringTable.Get(26487), StringTable.Get(26500));
                        value = value.Replace(StringTable.Get(26503), StringTable.Get(26516));
                        value = value.Replace(StringTable.Get(26519), StringTable.Get(26532));
                        value = value.Replace(StringTable.Get(26535), StringTable.Get(26548));
                        value = value.Replace(StringTable.Get(26551), StringTable.Get(26564));
                        value = value.Replace(StringTable.Get(26567), StringTable.Get(26580));
                        value = value.Replace(StringTable.Get(26583), StringTable.Get(26596));
                        value = value.Replace(StringTable.Get(26599), StringTable.Get(26612));
                        value = value.Replace(StringTable.Get(26615), StringTable.Get(26628));
                        value = value.Replace(StringTable.Get(26631), StringTable.Get(26644));
                        value = value.Replace(StringTable.Get(26647), StringTable.Get(26660));
                        value = value.Replace(StringTable.Get(26663), StringTable.Get(26676));
                        value = value.Replace(StringTable.Get(26679), StringTable.Get(26692));
                        value = value.Replace(StringTable.Get(26695), StringTable.Get(26708));
                        value = value.Replace(StringTable.Get(26711), StringTable.Get(26724));
                        value = value.Replace(StringTable.Get(26727), StringTable.Get(26740));
                        value = value.Replace(StringTable.Get(26743), StringTable.Get(26756));
                        value = value.Replace(StringTable.Get(26759), StringTable.Get(26772));
                        value = value.Replace(StringTable.Get(26775), StringTable.Get(26788));
                        value = value.Replace(StringTable.Get(26791), StringTable.Get(26804));
                        value = value.Replace(StringTable.Get(26807), StringTable.Get(26820));
                        value = value.Replace(StringTable.Get(26823), StringTable.Get(26836));
                        value = value.Replace(StringTable.Get(26839), StringTable.Get(26852));
                        value = value.Replace(StringTable.Get(26855), StringTable.Get(26868));
                        value = value.Replace(StringTable.Get(26871), StringTable.Get(26884));
                        value = value.Replace(StringTable.Get(26887), StringTable.Get(26900));
                        value = value.Replace(StringTable.Get(26903), StringTable.Get(26916));
                        value = value.Replace(StringTable.Get(26919), StringTable.Get(26932));
                        value = value.Replace(StringTable.Get(26935), StringTable.Get(26948));
                        value = value.Replace(StringTable.Get(26951), StringTable.Get(26964));
                        value = value.Replace(StringTable.Get(26967), StringTable.Get(26980));
                        value = value.Replace(StringTable.Get(26983), StringTable.Get(26996));
                        value = value.Replace(StringTable.Get(26999), StringTable.Get(27012));
                        value = value.Replace(StringTable.Get(27015), StringTable.Get(27028));
                        value = value.Replace(StringTable.Get(27031), StringTable.Get(27044));
                        value = value.Replace(StringTable.Get(27047), StringTable.Get(27060));
                        value = value.Replace(StringTable.Get(27063), StringTable.Get(27076));
                        value = value.Replace(StringTable.Get(27079), StringTable.Get(27092));
                        value = value.Replace(StringTable.Get(27095), StringTable.Get(27108));
                        value = value.Replace(StringTable.Get(27111), StringTable.Get(27124));
                        value = value.Replace(StringTable.Get(27127), StringTable.Get(27140));
                        value = value.Replace(StringTable.Get(27143), StringTable.Get(27156));
                        value = value.Replace(StringTable.Get(27159), StringTable.Get(27172));
                        value = value.Replace(StringTable.Get(27175), StringTable.Get(27188));
                        value = value.Replace(StringTable.Get(27191), StringTable.Get(27204));
                        value = value.Replace(StringTable.Get(27207), StringTable.Get(27220));
                        value = value.Replace(StringTable.Get(27223), StringTable.Get(27236));
                        // The pattern keys keep rising from step to step, and each output key is
                        // taken from the table independently. The string one step writes can
                        // therefore feed the match of any later step.
                        value = value.Replace(StringTable.Get(27239), StringTable.Get(27252));
                        value = value.Replace(StringTable.Get(27255), StringTable.Get(27268));
                        value = value.Replace(StringTable.Get(27271), StringTable.Get(27284));
                        value = value.Replace(StringTable.Get(27287), StringTable.Get(27300));
                        value = value.Replace(StringTable.Get(27303), StringTable.Get(27316));
                        value = value.Replace(StringTable.Get(27319), StringTable.Get(27332));
                        value = value.Replace(StringTable.Get(27335), StringTable.Get(27348));
                        value = value.Replace(StringTable.Get(27351), StringTable.Get(27364));
                        value = value.Replace(StringTable.Get(27367), StringTable.Get(27380));
                        value = value.Replace(StringTable.Get(27383), StringTable.Get(27396));
                        value = value.Replace(StringTable.Get(27399), StringTable.Get(27412));
                        value = value.Replace(StringTable.Get(27415), StringTable.Get(27428));
                        value = value.Replace(StringTable.Get(27431), StringTable.Get(27444));
                        value = value.Replace(StringTable.Get(27447), StringTable.Get(27460));
                        value = value.Replace(StringTable.Get(27463), StringTable.Get(27476));
                        value = value.Replace(StringTable.Get(27479), StringTable.Get(27492));
                        value = value.Replace(StringTable.Get(27495), StringTable.Get(27508));
                        value = value.Replace(StringTable.Get(27511), StringTable.Get(27524));
                        value = value.Replace(StringTable.Get(27527), StringTable.Get(27540));
                        value = value.Replace(StringTable.Get(27543), StringTable.Get(27556));
                        value = value.Replace(StringTable.Get(27559), StringTable.Get(27572));
                        value = value.Replace(StringTable.Get(27575), StringTable.Get(27588));
                        value = value.Replace(StringTable.Get(27591), StringTable.Get(27604));
                        value = value.Replace(StringTable.Get(27607), StringTable.Get(27620));
                        value = value.Replace(StringTable.Get(27623), StringTable.Get(27636));
                        value = value.Replace(StringTable.Get(27639), StringTable.Get(27652));
                        value = value.Replace(StringTable.Get(27655), StringTable.Get(27668));
                        value = value.Replace(StringTable.Get(27671), StringTable.Get(27684));
                        value = value.Replace(StringTable.Get(27687), StringTable.Get(27700));
                        value = value.Replace(StringTable.Get(27703), StringTable.Get(27716));
                        value = value.Replace(StringTable.Get(27719), StringTable.Get(27732));
                        value = value.Replace(StringTable.Get(27735), StringTable.Get(27748));
                        value = value.Replace(StringTable.Get(27751), StringTable.Get(27764));
                        value = value.Replace(StringTable.Get(27767), StringTable.Get(27780));
                        value = value.Replace(StringTable.Get(27783), StringTable.Get(27796));
                        value = value.Replace(StringTable.Get(27799), StringTable.Get(27812));
                        value = value.Replace(StringTable.Get(27815), StringTable.Get(27828));
                        value = value.Replace(StringTable.Get(27831), StringTable.Get(27844));
                        value = value.Replace(StringTable.Get(27847), StringTable.Get(27860));
                        value = value.Replace(StringTable.Get(27863), StringTable.Get(27876));
                        value = value.Replace(StringTable.Get(27879), StringTable.Get(27892));
                        value = value.Replace(StringTable.Get(27895), StringTable.Get(27908));
                        value = value.Replace(StringTable.Get(27911), StringTable.Get(27924));
                        value = value.Replace(StringTable.Get(27927), StringTable.Get(27940));
                        value = value.Replace(StringTable.Get(27943), StringTable.Get(27956));
                        value = value.Replace(StringTable.Get(27959), StringTable.Get(27972));
                        value = value.Replace(StringTable.Get(27975), StringTable.Get(27988));
                        value = value.Replace(StringTable.Get(27991), StringTable.Get(28004));
                        value = value.Replace(StringTable.Get(28007), StringTable.Get(28020));
                        value = value.Replace(StringTable.Get(28023), StringTable.Get(28036));
                        value = value.Replace(StringTable.Get(28039), StringTable.Get(28052));
                        value = value.Replace(StringTable.Get(28055), StringTable.Get(28068));
                        value = value.Replace(StringTable.Get(28071), StringTable.Get(28084));
                        value = value.Replace(StringTable.Get(28087), StringTable.Get(28100));
                        value = value.Replace(StringTable.Get(28103), StringTable.Get(28116));
                        value = value.Replace(StringTable.Get(28119), StringTable.Get(28132));
                        value = value.Replace(StringTable.Get(28135), StringTable.Get(28148));
                        value = value.Replace(StringTable.Get(28151), StringTable.Get(28164));
                        value = value.Replace(StringTable.Get(28167), StringTable.Get(28180));
                        value = value.Replace(StringTable.Get(28183), StringTable.Get(28196));
                        value = value.Replace(StringTable.Get(28199), StringTable.Get(28212));
                        value = value.Replace(StringTable.Get(28215), StringTable.Get(28228));
                        value = value.Replace(StringTable.Get(28231), StringTable.Get(28244));
                        value = value.Replace(StringTable.Get(28247), StringTable.Get(28260));
                        value = value.Replace(StringTable.Get(28263), StringTable.Get(28276));
                        value = value.Replace(StringTable.Get(28279), StringTable.Get(28292));
                        value = value.Replace(StringTable.Get(28295), StringTable.Get(28308));
                        value = value.Replace(StringTable.Get(28311), StringTable.Get(28324));
                        value = value.Replace(StringTable.Get(28327), StringTable.Get(28340));
                        value = value.Replace(StringTable.Get(28343), StringTable.Get(28356));
                        value = value.Replace(StringTable.Get(28359), StringTable.Get(28372));
                        value = value.Replace(StringTable.Get(28375), StringTable.Get(28388));
                        value = value.Replace(StringTable.Get(28391), StringTable.Get(28404));
                        value = value.Replace(StringTable.Get(28407), StringTable.Get(28420));
                        value = value.Replace(StringTable.Get(28423), StringTable.Get(28436));
                        value = value.Replace(StringTable.Get(28439), StringTable.Get(28452));
                        value = value.Replace(StringTable.Get(28455), StringTable.Get(28468));
                        value = value.Replace(StringTable.Get(28471), StringTable.Get(28484));
                        value = value.Replace(StringTable.Get(28487), StringTable.Get(28500));
                        value = value.Replace(StringTable.Get(28503), StringTable.Get(28516));
                        value = value.Replace(StringTable.Get(28519), StringTable.Get(28532));
                        value = value.Replace(StringTable.Get(28535), StringTable.Get(28548));
                        value = value.Replace(StringTable.Get(28551), StringTable.Get(28564));
                        value = value.Replace(StringTable.Get(28567), StringTable.Get(28580));
                        value = value.Replace(StringTable.Get(28583), StringTable.Get(28596));
                        value = value.Replace(StringTable.Get(28599), StringTable.Get(28612));
                        value = value.Replace(StringTable.Get(28615), StringTable.Get(28628));
                        value = value.Replace(StringTable.Get(28631), StringTable.Get(28644));
                        value = value.Replace(StringTable.Get(28647), StringTable.Get(28660));
                        value = value.Replace(StringTable.Get(28663), StringTable.Get(28676));
                        value = value.Replace(StringTable.Get(28679), StringTable.Get(28692));
                        value = value.Replace(StringTable.Get(28695), StringTable.Get(28708));
                        value = value.Replace(StringTable.Get(28711), StringTable.Get(28724));
                        // This is the last plain pair in the chain. Its output key, 28746, does
                        // not follow the spacing of the pairs above it, so it names a separate
                        // table entry.
                        value = value.Replace(StringTable.Get(28727), StringTable.Get(28746));
                        // This is the only case-insensitive step. Regex.Escape makes the entry
                        // match literally, so any regex metacharacters in it have no special
                        // meaning. IgnoreCase then deletes every casing of the entry, which the
                        // ordinal Replace calls above cannot do.
                        value = System.Text.RegularExpressions.Regex.Replace(value, System.Text.RegularExpressions.Regex.Escape(StringTable.Get(28749)), "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        // Deletes entry 28768. Two steps of the second chain produce this same
                        // entry as output, so in this mode it is simply removed.
                        value = value.Replace(StringTable.Get(28768), "");
                        // Entry 1956 is also produced by the second chain. The two chains never
                        // run in the same call, so here it affects only occurrences that were
                        // already in value or were made by the steps above.
                        value = value.Replace(StringTable.Get(1956), StringTable.Get(15681));
                        // The gate entry is removed last, after every step whose pattern might
                        // include it or sit next to it. Moving this step earlier would change
                        // which of those patterns can still match.
                        value = value.Replace(StringTable.Get(25149), "");
                    }
                }
                else
                {
                    // Reached only when neither 25091 nor 25112 occurs, so no Base64 decoding
                    // happens on this path. The gate search is case-sensitive and culture-based.
                    // Strings that have neither this entry nor the first mode's markers come back
                    // unchanged.
                    if (value.IndexOf(StringTable.Get(17560), 0) >= 0)
                    {
                        // Same step-by-step, ordinal, case-sensitive rules as the first chain.
                        // Most outputs from here on are entries the first chain also writes, and
                        // this step and the one for 29101 both produce 28768.
                        value = value.Replace(StringTable.Get(28771), StringTable.Get(28768));
                        value = value.Replace(StringTable.Get(28782), StringTable.Get(25943));
                        value = value.Replace(StringTable.Get(28793), StringTable.Get(25959));
                        value = value.Replace(StringTable.Get(28804), StringTable.Get(25975));
                        value = value.Replace(StringTable.Get(28815), StringTable.Get(25991));
                        value = value.Replace(StringTable.Get(28826), StringTable.Get(26007));
                        value = value.Replace(StringTable.Get(28837), StringTable.Get(26023));
                        value = value.Replace(StringTable.Get(28848), StringTable.Get(26052));
                        value = value.Replace(StringTable.Get(28859), StringTable.Get(26068));
                        value = value.Replace(StringTable.Get(28870), StringTable.Get(26084));
                        value = value.Replace(StringTable.Get(28881), StringTable.Get(26100));
                        value = value.Replace(StringTable.Get(28892), StringTable.Get(26116));
                        // A deletion. Like every step, it works on the text after all previous
                        // replacements, not on the original input.
                        value = value.Replace(StringTable.Get(28903), "");
                        value = value.Replace(StringTable.Get(28914), StringTable.Get(26180));
                        value = value.Replace(StringTable.Get(28925), StringTable.Get(26196));
                        value = value.Replace(StringTable.Get(28936), StringTable.Get(26212));
                        value = value.Replace(StringTable.Get(28947), StringTable.Get(26228));
                        value = value.Replace(StringTable.Get(28958), StringTable.Get(26244));
                        value = value.Replace(StringTable.Get(28969), StringTable.Get(26260));
                        value = value.Replace(StringTable.Get(28980), "");
                        value = value.Replace(StringTable.Get(28991), StringTable.Get(26292));
                        value = value.Replace(StringTable.Get(29002), StringTable.Get(26308));
                        // Output 25815 is not in the rising order of the neighbouring outputs, so
                        // the mapping between the two chains is not a simple shift by position.
                        value = value.Replace(StringTable.Get(29013), StringTable.Get(25815));
                        value = value.Replace(StringTable.Get(29024), StringTable.Get(26324));
                        value = value.Replace(StringTable.Get(29035), StringTable.Get(26340));
                        value = value.Replace(StringTable.Get(29046), StringTable.Get(26356));
                        value = value.Replace(StringTable.Get(29057), StringTable.Get(26372));
                        value = value.Replace(StringTable.Get(29068), StringTable.Get(26388));
                        value = value.Replace(StringTable.Get(29079), StringTable.Get(26404));
                        value = value.Replace(StringTable.Get(29090), StringTable.Get(26420));
                        value = value.Replace(StringTable.Get(29101), StringTable.Get(28768));
                        value = value.Replace(StringTable.Get(29112), StringTable.Get(26452));
                        value = value.Replace(StringTable.Get(29123), StringTable.Get(26468));
                        value = value.Replace(StringTable.Get(29134), StringTable.Get(26484));
                        value = value.Replace(StringTable.Get(29145), StringTable.Get(26500));
                        value = value.Replace(StringTable.Get(29156), StringTable.Get(26516));
                        value = value.Replace(StringTable.Get(29167), StringTable.Get(26532));
                        value = value.Replace(StringTable.Get(29178), "");
                        value = value.Replace(StringTable.Get(29189), StringTable.Get(26564));
                        value = value.Replace(StringTable.Get(29200), StringTable.Get(26580));
                        value = value.Replace(StringTable.Get(29211), StringTable.Get(26596));
                        value = value.Replace(StringTable.Get(29222), StringTable.Get(26612));
                        value = value.Replace(StringTable.Get(29233), StringTable.Get(26628));
                        value = value.Replace(StringTable.Get(29244), StringTable.Get(26676));
                        // A run of deletions, broken by a few substitutions, removes many patterns
                        // one after another. Each deletion can join the text on either side and
                        // form a match for a later pattern in the run.
                        value = value.Replace(StringTable.Get(29255), "");
                        value = value.Replace(StringTable.Get(29266), "");
                        value = value.Replace(StringTable.Get(29277), "");
                        value = value.Replace(StringTable.Get(29288), "");
                        value = value.Replace(StringTable.Get(29299), "");
                        value = value.Replace(StringTable.Get(29310), "");
                        value = value.Replace(StringTable.Get(29321), "");
                        // Produces 25322, which the first chain also writes, in the middle of the
                        // deletion run.
                        value = value.Replace(StringTable.Get(29332), StringTable.Get(25322));
                        value = value.Replace(StringTable.Get(29343), "");
                        value = value.Replace(StringTable.Get(29354), "");
                        // Produces entry 15678. Its key is near the 15681 that the first chain
                        // writes for 1956, but the two are separate entries.
                        value = value.Replace(StringTable.Get(29365), StringTable.Get(15678));
                        value = value.Replace(StringTable.Get(29376), "");
                        value = value.Replace(StringTable.Get(29387), "");
                        value = value.Replace(StringTable.Get(29398), "");
                        value = value.Replace(StringTable.Get(29409), "");
                        value = value.Replace(StringTable.Get(29420), "");
                        value = value.Replace(StringTable.Get(29431), "");
                        value = value.Replace(StringTable.Get(29442), "");
                        value = value.Replace(StringTable.Get(29453), "");
                        value = value.Replace(StringTable.Get(29464), "");
                        value = value.Replace(StringTable.Get(29475), StringTable.Get(25575));
                        value = value.Replace(StringTable.Get(29486), "");
                        value = value.Replace(StringTable.Get(29497), "");
                        value = value.Replace(StringTable.Get(29508), "");
                        // From here on, some outputs are entries used elsewhere as patterns or
                        // gates, such as 1924, 1956, 17348 and 17560. The gates are tested only
                        // once per call, so producing them here triggers nothing more in this
                        // call.
                        value = value.Replace(StringTable.Get(29519), StringTable.Get(29530));
                        value = value.Replace(StringTable.Get(29533), StringTable.Get(1924));
                        value = value.Replace(StringTable.Get(29544), StringTable.Get(29555));
                        value = value.Replace(StringTable.Get(29558), StringTable.Get(29569));
                        value = value.Replace(StringTable.Get(29572), StringTable.Get(1956));
                        value = value.Replace(StringTable.Get(29583), StringTable.Get(29594));
                        value = value.Replace(StringTable.Get(29599), StringTable.Get(29610));
                        value = value.Replace(StringTable.Get(29613), StringTable.Get(17348));
                        value = value.Replace(StringTable.Get(29624), StringTable.Get(29635));
                        value = value.Replace(StringTable.Get(29638), StringTable.Get(29649));
                        value = value.Replace(StringTable.Get(29652), StringTable.Get(29663));
                        // Writes this branch's own gate entry 17560 back into value. The gate was
                        // tested before the chain began, so this does not cause the chain to run
                        // again within the call.
                        value = value.Replace(StringTable.Get(29666), StringTable.Get(17560));
                        value = value.Replace(StringTable.Get(29677), StringTable.Get(19916));
                        value = value.Replace(StringTable.Get(29688), StringTable.Get(17354));
                        value = value.Replace(StringTable.Get(29699), StringTable.Get(17660));
                        // Produces 25149, the entry that gates the first chain. The first chain is
                        // not applied in this call, so the entry stays in the returned string.
                        value = value.Replace(StringTable.Get(29710), StringTable.Get(25149));
                        value = value.Replace(StringTable.Get(29721), StringTable.Get(17507));
                        value = value.Replace(StringTable.Get(29732), StringTable.Get(29743));
                        value = value.Replace(StringTable.Get(29746), StringTable.Get(29757));
                        value = value.Replace(StringTable.Get(29760), StringTable.Get(29771));
                        // A deletion placed between the steps that produce gate entries and the
                        // steps that map onto the first chain's outputs.
                        value = value.Replace(StringTable.Get(29774), "");
                        // The steps from here on map patterns onto outputs that the first chain
                        // also writes, such as 28708, 26900 and 25687. Inputs that differ in form
                        // then come out the same way in both modes.
                        value = value.Replace(StringTable.Get(29785), StringTable.Get(28708));
                        value = value.Replace(StringTable.Get(29796), StringTable.Get(26900));
                        value = value.Replace(StringTable.Get(29807), StringTable.Get(25687));
                        value = value.Replace(StringTable.Get(29818), StringTable.Get(26884));
                        value = value.Replace(StringTable.Get(29829), StringTable.Get(26916));
                        value = value.Replace(StringTable.Get(29840), StringTable.Get(26932));
                        value = value.Replace(StringTable.Get(29851), StringTable.Get(27108));
                        value = value.Replace(StringTable.Get(29862), StringTable.Get(27124));
                        value = value.Replace(StringTable.Get(29873), StringTable.Get(25879));
                        value = value.Replace(StringTable.Get(29068), StringTable.Get(26388));
                        value = value.Replace(StringTable.Get(29884), StringTable.Get(27828));
                        value = value.Replace(StringTable.Get(29895), StringTable.Get(27844));
                        value = value.Replace(StringTable.Get(29906), StringTable.Get(28100));
                        value = value.Replace(StringTable.Get(29917), StringTable.Get(28116));
                        value = value.Replace(StringTable.Get(29928), StringTable.Get(28228));
                        value = value.Replace(StringTable.Get(29939), StringTable.Get(28244));
                        value = value.Replace(StringTable.Get(29950), StringTable.Get(28292));
                        value = value.Replace(StringTable.Get(29961), StringTable.Get(28308));
                        value = value.Replace(StringTable.Get(29972), StringTable.Get(28452));
                        value = value.Replace(StringTable.Get(29983), StringTable.Get(28468));
                        // Produces 26132, which the first chain writes as the output of its step
                        // for 26119.
                        value = value.Replace(StringTable.Get(29994), StringTable.Get(26132));
                        value = value.Replace(StringTable.Get(30005), StringTable.Get(28692));
                        value = value.Replace(StringTable.Get(29785), StringTable.Get(28708));
                    }
                }
            }
            catch
            {
                
            }
        }
    }
}
