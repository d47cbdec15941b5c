/*
 * Interprets the last line typed into a command text box and turns it into either a device frame
 * or an action the hosting form performs. Run splits that line into space-separated tokens and
 * picks a handler by the first token. Each handler checks the token count and arguments, then
 * either shows a warning and stops, or builds a byte array and raises RunCommandEvent. Help text,
 * clearing, the command list and dump control go to the form through InternalCommandEvent, and a
 * dump uses both events in turn. The time, date, link test, reset and monitoring handlers raise
 * "/exitdumping" before they build anything. The only stored state is the text box reference.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace BradaLin
{
    /// <summary>
    /// Holds no device or connection state of its own. Each call to Run reads the text box again
    /// from scratch, and every frame built here leaves through RunCommandEvent, so sending the
    /// bytes is left to whatever handles that event. Instances can therefore be reused for any
    /// number of commands without reset.
    /// </summary>
    public class CCommandManager
    {
        /// <summary>
        /// The text box whose last line is parsed as the command. The constructor stores the
        /// reference it is given.
        /// </summary>
        private TextBox txtCommand;
        /// <summary>
        /// Raised with a complete device frame. Every frame starts 0x01, 0x02, followed by a
        /// command byte. Both events must have a handler before Run is called, because they are
        /// invoked without a null check.
        /// </summary>
        public event RunCommandEventDelegate RunCommandEvent;
        /// <summary>
        /// Raised for actions handled by the form itself: help text, clearing, dump-mode control
        /// and the command list. For "/dump" the return value decides whether the device is asked
        /// for records.
        /// </summary>
        public event InternalCommandEventDelegate InternalCommandEvent;
 
        /// <summary>
        /// The parameter is passed by ref, but only the reference it holds is copied into the
        /// field. If the caller later assigns a different TextBox to its own variable, this
        /// instance keeps reading the box it was given here.
        /// </summary>
        public CCommandManager(ref TextBox _txtCommand)
        {
            txtCommand = _txtCommand;
        }

        /// <summary>
        /// Only the last line of the command box is run, so earlier lines act as a history. The
        /// keyword is matched case-insensitively. The remaining space-separated tokens go to the
        /// handler unchanged, with their case intact.
        /// </summary>
        public void Run(object sender, KeyPressEventArgs e)
        {
            // Loaded with case-sensitive lookup, so resource key names must match exactly.
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;

            // Splitting on '\r' and '\n' (Mono's text box ends a typed line with '\n' alone) with
            // empty entries removed means that blank trailing lines are skipped and the last
            // non-empty line is used.
            string[] sCommands = txtCommand.Text.Trim().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Trimming the whole text before splitting means a box holding only whitespace or line
            // breaks gives zero lines. That case shows the error box and returns before any
            // handler runs, and e.Handled is not set on this path.
            if (sCommands.Length < 1)
            {
                try
                {
                    // The message box is wrapped so that a missing resource string cannot turn a
                    // bad command into an unhandled exception.
                    MessageBox.Show(rm.GetObject("message_invalid_command_or_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch { }

                return;
            }

            // Guards against a last line made only of spaces, which leaves no keyword.
            string[] sLastCommandParts = sCommands[sCommands.Length - 1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (sLastCommandParts.Length < 1)
            {
                try
                {
                    MessageBox.Show(rm.GetObject("message_invalid_command_or_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch { }

                return;
            }

            // Each handler receives the whole token array, so index 0 is the keyword itself and
            // arguments start at index 1. Token counts in the handlers include the keyword: "time
            // 12:30:00" has Length 2. Tokens are split on spaces only, so a tab between words
            // stays inside one token and such a keyword matches no case.
            switch (sLastCommandParts[0].Trim().ToLower())
            {
                // A bare "time" sends the PC clock. An argument such as "time 08:15:00" sends the
                // typed time instead.
                case "time":
                    RunTime(sender, e, sLastCommandParts);
                break;
                case "date":
                    RunDate(sender, e, sLastCommandParts);
                break;
                // Each group of case labels is a set of aliases that fall through to one handler.
                // For example, "CONN" is lowered to "conn" and runs exactly the same link test as
                // "test".
                case "con":
                case "conn":
                case "connection":
                case "connections":
                case "test" :
                    RunTest(sender, e, sLastCommandParts);
                break;
                // Both spellings reach one handler, which then requires exactly one of its /on or
                // /off switches.
                case "mon":
                case "monitoring":
                    RunMonitoring(sender, e, sLastCommandParts);
                break;
                // Clear only changes what the form shows. It reaches the device neither directly
                // nor through the exit from dump mode.
                case "clear":
                    RunClear(sender, e, sLastCommandParts);
                break;
                // These aliases ask the form for its command list. They are separate from "help",
                // which builds the usage text in this class.
                case "com":
                case "comm":
                case "command" :
                case "commands":
                    RunCommands(sender, e, sLastCommandParts);
                break;
                // "?" and "help" produce the full command list. By contrast, "/?" typed after a
                // keyword asks that keyword's handler for its own one-line usage.
                case "?":
                case "help":
                    RunHelp(sender, e, sLastCommandParts);
                break;
                // Dump is the one device command whose handler consults the form before anything
                // is sent. The form's reply decides whether a frame goes out at all.
                case "dump":
                    RunDump(sender, e, sLastCommandParts);
                break;
                // Reset takes no arguments apart from the usage switch, just like the link test.
                case "reset":
                    RunReset(sender, e, sLastCommandParts);
                break;
                // Four spellings reach the message sender. Its arguments are a card number
                // followed by two single-quoted rows.
                case "message":
                case "mes":
                case "mess":
                case "send":
                    RunSendMessage(sender, e, sLastCommandParts);
                break;
                // Adding and deleting a card share argument rules and number packing. They differ
                // only in the command byte of the frame.
                case "add":
                    RunAddCard(sender, e, sLastCommandParts);
                break;
                case "del":
                case "delete":
                    RunDeleteCard(sender, e, sLastCommandParts);
                break;
                // The password handler checks that the number is in range and then encodes each
                // typed digit separately.
                case "pass":
                case "password":
                    RunSetPassword(sender, e, sLastCommandParts);
                break;
                // An unknown keyword uses its own resource string, which is different from the
                // bad-parameter text the handlers show. This path leaves e.Handled unchanged.
                default:
                    try
                    {
                        MessageBox.Show(rm.GetObject("message_invalid_command").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch { }
                break;
            }
        }

        /// <summary>
        /// Sets the device clock. With no argument it uses the PC's current time, with "hh:mm:ss"
        /// it uses the typed values, and with "/?" it shows the usage line. Every other shape shows
        /// a warning and sends nothing. Each branch below only records its outcome in
        /// bValidCommand, and the single check at the end decides whether the frame is built.
        /// </summary>
        private void RunTime(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            //First Exit Dumping Mode 
            InternalCommandEvent("/exitdumping", "");
            // Lets the form process the event's effects before building and sending the next
            // frame.
            Application.DoEvents();

            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            // Passed unchanged as the second argument of RunCommandEvent. Every handler in this
            // class passes false, and none of them changes it before sending.
            bool bshowTextAfterComplete = false;
            // Starts true, and every branch that rejects the input or serves a help request clears
            // it. The frame is only sent if no branch cleared it.
            bool bValidCommand = true;
            // The three time fields hold BCD values once they are set. They stay 0 only on paths
            // that clear bValidCommand and therefore never reach the send.
            byte bSecond = 0;
            byte bMinute = 0;
            byte bHour = 0;


            string[] s;
            byte[] btMessage;
            // The token count selects the form of the command. One token means the current time,
            // two tokens mean "/?" or a typed time, three tokens are parsed but then rejected, and
            // four or more tokens are rejected at once.
            switch (sParameters.Length)
            {
                case 1:
                    // Converts each value to packed BCD. Tens go in the high nibble and units in
                    // the low nibble, so 23 becomes 0x23 (2*16+3 = 35).
                    bHour = (byte)(DateTime.Now.Hour); bHour = (byte)((bHour / 10) * 16 + (bHour % 10));
                    // Example: at 09:05:07 the three fields become 0x09, 0x05 and 0x07, so each
                    // decimal digit reads directly as a hex digit of the byte sent.
                    bMinute = (byte)DateTime.Now.Minute; bMinute = (byte)((bMinute / 10) * 16 + (bMinute % 10));
                    bSecond = (byte)(DateTime.Now.Second); bSecond = (byte)((bSecond / 10) * 16 + (bSecond % 10));
                break;
                case 2:
                    // The argument is lowercased before the comparison. "/?" is the only switch
                    // recognised here, and anything else is treated as a time string.
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/?":
                            bValidCommand = false;
                            // Marks the key press as handled so the text box does not also act on
                            // it after a help or error path.
                            e.Handled = true;
                            InternalCommandEvent("/?", "Time [hh:mm:ss]");
                            Application.DoEvents();
                        break;
                        default:
                            // Splitting on ':' must give exactly three fields. "12:30" gives two
                            // fields and "12:30:00:00" gives four, and both fail the count check
                            // before any parsing is tried.
                            s = sParameters[1].Trim().Split(Convert.ToChar(":"));
                            if (s.Length == 3)
                            {
                                try
                                {
                                    // byte.Parse rejects anything over 255 or negative, which
                                    // lands in the catch below. Values 0-99 give valid BCD. Values
                                    // 100-255 parse but cannot be represented as two BCD digits,
                                    // and no range check is made here.
                                    bHour = byte.Parse(s[0].Trim()); bHour = (byte)((bHour / 10) * 16 + (bHour % 10));
                                    // Example: "23:59:08" parses to 23, 59 and 8 and is encoded as
                                    // hour 0x23, minute 0x59 and second 0x08. Fields need no
                                    // leading zero, so "7:5:8" is accepted too.
                                    bMinute = byte.Parse(s[1].Trim()); bMinute = (byte)((bMinute / 10) * 16 + (bMinute % 10));
                                    bSecond = byte.Parse(s[2].Trim()); bSecond = (byte)((bSecond / 10) * 16 + (bSecond % 10));
                                }
                                catch
                                {
                                    // An empty field, as in "12::00", makes byte.Parse throw and
                                    // lands here, as do letters or a minus sign in any field.
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                // A wrong number of ':'-fields shows the same warning text as a
                                // field that fails to parse.
                                bValidCommand = false;
                                
                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                    }
                break;
                case 3:
                    // With three tokens the time is still parsed, but the extra token always makes
                    // the command invalid. The parse only decides which path shows the warning.
                    s = sParameters[1].Trim().Split(Convert.ToChar(":"));
                    if (s.Length == 3)
                    {
                        try
                        {
                            bHour = byte.Parse(s[0].Trim()); bHour = (byte)((bHour / 10) * 16 + (bHour % 10));
                            bMinute = byte.Parse(s[1].Trim()); bMinute = (byte)((bMinute / 10) * 16 + (bMinute % 10));
                            bSecond = byte.Parse(s[2].Trim()); bSecond = (byte)((bSecond / 10) * 16 + (bSecond % 10));
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        }
                        catch
                        {
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        bValidCommand = false;

                        try
                        {
                            e.Handled = true;
                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        catch { }
                    }
                break;
                // Reached with four or more tokens. A count of zero cannot occur, because Run
                // rejects a line that has no keyword before it dispatches.
                default:
                    bValidCommand = false;
                    
                    try
                    {
                        e.Handled = true;
                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch { }
                break;
            }


            // Set time of device in BCD Format
            if (bValidCommand)
            {
                // Time frame: the command byte is followed by seconds, then minutes, then hours,
                // in that order.
                btMessage = new byte[6] { 0x01, 0x02, 0x0A, 00, 00, 00 };
                btMessage[3] = bSecond;
                btMessage[4] = bMinute;
                btMessage[5] = bHour;
                // Reached only while bValidCommand is still true. The "/?" path also clears it, so
                // asking for the usage line never changes the device clock.
                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets the device date. With no argument it converts today's date through
        /// General.CDateTimeUtility, and with "yy/mm/dd/dw" it uses the typed values. "/?" shows
        /// the usage line, and any other shape shows a warning and sends nothing. As in the time
        /// handler, a single flag checked at the end decides whether the frame is built.
        /// </summary>
        private void RunDate(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            //First Exit Dumping Mode 
            InternalCommandEvent("/exitdumping", "");
            Application.DoEvents();

            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;
            // The weekday is a plain code from 1 to 7, not a BCD value. The other three fields are
            // BCD once they are set.
            byte bWeekDay = 0;
            byte bDay = 0;
            byte bMonth = 0;
            byte bYear = 0;
            // An int rather than a byte, so that a full year such as 1403 can be held before it is
            // cut to two digits. A byte could hold no more than 255.
            int iYear = 0;
            string sDateTime;

            string[] sGDateTimeParts;
            string[] sWDateParts;
            string[] sDateParts;
            byte[] btMessage;
            switch (sParameters.Length)
            {
                // The no-argument path takes every field from the converter's output string rather
                // than from DateTime parts directly.
                case 1:
                    // The device always takes a Persian date, whatever the culture.
                    sDateTime = General.CDateTimeUtility.ConvertGregorianToPersianDateTime(DateTime.Now, true);

                    // Expects at least four '/'-separated fields in the order year, month, day,
                    // weekday.
                    sGDateTimeParts = sDateTime.Trim().Split(Convert.ToChar("/"));
                    iYear = int.Parse(sGDateTimeParts[0]);
                    bMonth = byte.Parse(sGDateTimeParts[1]);
                    bDay = byte.Parse(sGDateTimeParts[2]);
                    bWeekDay = byte.Parse(sGDateTimeParts[3]);

                    // Maps the converter's weekday number onto the device's numbering, which is
                    // the same numbering as the name table below: 6 becomes 1 (Sat), and any other
                    // value n becomes n+2. For example, 0 becomes 2 (Sun).
                    if (bWeekDay != 6)
                        bWeekDay = (byte)(bWeekDay + 2);
                    else
                        bWeekDay = 1;
                    // Only the last two digits of the year are sent. For example, 1403 becomes 03
                    // and then BCD 0x03.
                    bYear = (byte)((iYear % 100)); bYear = (byte)((bYear / 10) * 16 + (bYear % 10));
                    // Month and day become BCD only at this point. For example, month 7 becomes
                    // 0x07 and day 21 becomes 0x21.
                    bMonth = (byte)((bMonth / 10) * 16 + (bMonth % 10));
                    bDay = (byte)((bDay / 10) * 16 + (bDay % 10));
                break;
                // Two tokens mean either the usage switch or one date string. The date string has
                // four '/'-separated fields with no spaces inside.
                case 2:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/?":
                            bValidCommand = false;
                            e.Handled = true;
                            InternalCommandEvent("/?", "Date [yy/mm/dd/dw=(Sun|Mon|Tus|Wed|Thr|Fri|Sat)]");
                            Application.DoEvents();
                        break;
                        default:
                            // Example: "03/07/21/sat" gives year 03, month 07, day 21 and weekday
                            // Sat. The typed year goes through no calendar conversion, so the user
                            // must give the same two-digit year that the no-argument path would
                            // produce.
                            sWDateParts = sParameters[1].Trim().Split(Convert.ToChar("/"));
                            if (sWDateParts.Length == 4)
                            {
                                try
                                {
                                    bYear = byte.Parse(sWDateParts[0].Trim()); bYear = (byte)((bYear / 10) * 16 + (bYear % 10));
                                    bMonth = byte.Parse(sWDateParts[1].Trim()); bMonth = (byte)((bMonth / 10) * 16 + (bMonth % 10));
                                    bDay = byte.Parse(sWDateParts[2].Trim()); bDay = (byte)((bDay / 10) * 16 + (bDay % 10));

                                    // Device weekday codes run Sat = 1 through Fri = 7. Only the
                                    // three-letter spellings listed in the help text are accepted.
                                    switch (sWDateParts[3].Trim().ToLower())
                                    {
                                        case "sun":
                                            bWeekDay = 0x02;
                                        break;
                                        case "mon":
                                            bWeekDay = 0x03;
                                        break;
                                        // Only the exact spellings listed in the help text are
                                        // accepted, including "tus" and "thr". Forms such as "tue"
                                        // or "thu" fall to the default branch and reject the whole
                                        // command.
                                        case "tus":
                                            bWeekDay = 0x04;
                                        break;
                                        case "wed":
                                            bWeekDay = 0x05;
                                        break;
                                        case "thr":
                                            bWeekDay = 0x06;
                                        break;
                                        case "fri":
                                            bWeekDay = 0x07;
                                        break;
                                        case "sat":
                                            bWeekDay = 0x01;
                                        break;
                                        // An unknown weekday rejects the command even when year,
                                        // month and day all parsed.
                                        default:
                                            bValidCommand = false;
                                            
                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        break;
                                    }
                                }
                                catch
                                {
                                    // Reached when any of the three numeric fields is empty,
                                    // contains non-digits or is above 255.
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                // Reached when the date string does not have exactly four
                                // '/'-fields, for example "03/07/21" with no weekday.
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                    }
                break;
                case 3:
                    // With three tokens the date is still parsed, but the extra token always makes
                    // the command invalid.
                    sDateParts = sParameters[1].Trim().Split(Convert.ToChar("/"));
                    if (sDateParts.Length == 4)
                    {
                        try
                        {
                            bYear = byte.Parse(sDateParts[0].Trim()); bYear = (byte)((bYear / 10) * 16 + (bYear % 10));
                            bMonth = byte.Parse(sDateParts[1].Trim()); bMonth = (byte)((bMonth / 10) * 16 + (bMonth % 10));
                            bDay = byte.Parse(sDateParts[2].Trim()); bDay = (byte)((bDay / 10) * 16 + (bDay % 10));

                            switch (sDateParts[3].Trim().ToLower())
                            {
                                case "sun":
                                    bWeekDay = 0x02;
                                break;
                                case "mon":
                                    bWeekDay = 0x03;
                                break;
                                case "tus":
                                    bWeekDay = 0x04;
                                break;
                                case "wed":
                                    bWeekDay = 0x05;
                                break;
                                case "thr":
                                    bWeekDay = 0x06;
                                break;
                                case "fri":
                                    bWeekDay = 0x07;
                                break;
                                case "sat":
                                    bWeekDay = 0x01;
                                break;
                                default:
                                    bValidCommand = false;
                                   
                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                break;
                            }

                            bValidCommand = false;
                            
                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        }
                        catch
                        {
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        bValidCommand = false;
                        
                        try
                        {
                            e.Handled = true;
                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        catch { }
                    }
                break;
                // Four or more tokens are rejected without looking at any of them.
                default:
                    bValidCommand = false;
                    try
                    {
                        e.Handled = true;
                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch { }
                break;
            }


            // Set date of device in BCD Format
            if (bValidCommand)
            {
                // Date frame: the command byte is followed by weekday, month, day and two-digit
                // year, all in BCD except the weekday code.
                btMessage = new byte[7] { 0x01, 0x02, 0x0B, 00, 00, 00, 00 };
                btMessage[3] = bWeekDay;
                btMessage[4] = bMonth;
                btMessage[5] = bDay;
                btMessage[6] = bYear;
                // Example: "date 03/07/21/sat" sends the bytes 01 02 0B 01 07 21 03, that is the
                // weekday code, month, day and year after the command byte.
                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Unlike the other device commands, this one does not leave dump mode first, because it
        /// starts a dump. The /tofile and /append switches may come in either order, before or
        /// after an optional pair of dates. /append is only accepted together with /tofile.
        /// </summary>
        private void RunDump(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;
            // These flags record which optional parts were recognised in the arguments. After
            // validation they are turned into the flag string for the form, and the range flag
            // also selects which frame is built.
            bool bFromToDate = false, bDump2File = false, bAppend=false;
            // The plain parsed date values, from-date first and to-date second. They stay 0 when
            // no range is given, and in that case they are never placed in a frame.
            byte btDay, btMonth, btYear, btDayTo, btMonthTo, btYearTo;
            btDay = btMonth = btYear = btDayTo = btMonthTo = btYearTo = 0;

            string[] sFromDateParts;
            string[] sToDateParts;
            // Token count selects the shape. One token is a full dump. Two tokens are /? or
            // /tofile. Three tokens are the two switches or a date pair. Four and five tokens add
            // switches around the date pair. Six tokens are never a valid shape.
            switch (sParameters.Length)
            {
                // A bare "dump" sets no flags. It ends with an empty flag string and the short
                // full-dump frame.
                case 1:
                break;
                // With one argument only "/?" and "/tofile" are accepted. "dump /append" falls to
                // the default branch, because /append needs /tofile.
                case 2:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/?":
                            bValidCommand = false;
                            e.Handled = true;
                            InternalCommandEvent("/?", "Dump [(yy/mm/dd) (yy/mm/dd)][/tofile [/append]]");
                            Application.DoEvents();
                        break;
                        // Example: "dump /tofile" gives the flag string "/tofile " and no date
                        // range.
                        case "/tofile":
                            bDump2File = true;
                        break;
                        default:
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        break;
                    }  
                break;
                // Three tokens are either both switches, in either order, or a from-date and a
                // to-date with no switch.
                case 3:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/tofile" : 
                            bDump2File = true;
                            // Only "/append" may follow "/tofile" here. "dump /tofile 03/01/01" is
                            // rejected, because a single date is not a range and the second token
                            // is not /append.
                            if (sParameters[2].Trim().ToLower() == "/append")
                            {
                                bAppend = true;
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                        // "/append /tofile" is accepted with the same result as "/tofile /append".
                        // The flag string is built in a fixed order later, whichever order the
                        // switches were typed.
                        case "/append":
                            bAppend = true;
                            if (sParameters[2].Trim().ToLower() == "/tofile")
                            {
                                bDump2File = true;
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                        default:
                            // Each date must split into exactly three '/'-fields. Example: "dump
                            // 03/01/01 03/12/29" asks for records from 03/01/01 through 03/12/29.
                            sFromDateParts = sParameters[1].Trim().Split(Convert.ToChar("/"));
                            sToDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                            if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                            {
                                try
                                {
                                    // The '/'-separated fields come in year, month, day order,
                                    // as the help shows and as the frame below sends them.
                                    btDay = byte.Parse(sFromDateParts[2].Trim());
                                    btMonth = byte.Parse(sFromDateParts[1].Trim());
                                    btYear = byte.Parse(sFromDateParts[0].Trim());
                                    btDayTo = byte.Parse(sToDateParts[2].Trim());
                                    btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                    btYearTo = byte.Parse(sToDateParts[0].Trim());
                                    
                                    // Set only after all six fields parse, so a half-parsed range
                                    // never reaches the frame.
                                    bFromToDate = true;
                                }
                                catch
                                {
                                    // A non-numeric, empty or above-255 field in either date lands
                                    // here, with the same warning as a wrong field count.
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                    }
                break;
                // Four tokens are a switch followed by a date pair, or a date pair followed by
                // "/tofile". A four-token command cannot hold both switches and a range, so every
                // four-token form that contains /append is rejected.
                case 4:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/tofile" : 
                            bDump2File = true;
                            switch (sParameters[2].Trim().ToLower())
                            { 
                                // "/tofile /append" plus one more token is rejected. That leftover
                                // token cannot form a date pair on its own.
                                case "/append":
                                    bAppend = true;
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                break;
                                default:
                                    // "/tofile FROM TO" reads the dates from tokens 2 and 3 and
                                    // keeps the file flag already set.
                                    sFromDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                                    sToDateParts = sParameters[3].Trim().Split(Convert.ToChar("/"));
                                    if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                                    {
                                        try
                                        {
                                            btDay = byte.Parse(sFromDateParts[2].Trim());
                                            btMonth = byte.Parse(sFromDateParts[1].Trim());
                                            btYear = byte.Parse(sFromDateParts[0].Trim());
                                            btDayTo = byte.Parse(sToDateParts[2].Trim());
                                            btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                            btYearTo = byte.Parse(sToDateParts[0].Trim());
                                            
                                            bFromToDate = true;
                                        }
                                        catch
                                        {
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                break;
                            }
                        break;
                        case "/append":
                            bAppend = true;
                            switch (sParameters[2].Trim().ToLower())
                            { 
                                // "/append /tofile X" is rejected for the same reason as the
                                // mirror case above: one leftover token cannot be a range.
                                case "/tofile" : 
                                    bDump2File = true;
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                break;
                                default:
                                    sFromDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                                    sToDateParts = sParameters[3].Trim().Split(Convert.ToChar("/"));
                                    if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                                    {
                                        try
                                        {
                                            btDay = byte.Parse(sFromDateParts[2].Trim());
                                            btMonth = byte.Parse(sFromDateParts[1].Trim());
                                            btYear = byte.Parse(sFromDateParts[0].Trim());
                                            btDayTo = byte.Parse(sToDateParts[2].Trim());
                                            btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                            btYearTo = byte.Parse(sToDateParts[0].Trim());

                                            bFromToDate = true;
                                            // /append is only accepted together with /tofile.
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                        catch
                                        {
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                break;
                            }
                        break;
                        // Dates come first here, and the fourth token may only be "/tofile". For
                        // example, "dump 03/01/01 03/01/31 /append" is rejected.
                        default:
                            sFromDateParts = sParameters[1].Trim().Split(Convert.ToChar("/"));
                            sToDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                            if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                            {
                                try
                                {
                                    btDay = byte.Parse(sFromDateParts[2].Trim());
                                    btMonth = byte.Parse(sFromDateParts[1].Trim());
                                    btYear = byte.Parse(sFromDateParts[0].Trim());
                                    btDayTo = byte.Parse(sToDateParts[2].Trim());
                                    btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                    btYearTo = byte.Parse(sToDateParts[0].Trim());
                                    
                                    bFromToDate = true;
                                    // The dates are parsed before the trailing switch is checked.
                                    // A bad date therefore reaches the catch below, while good
                                    // dates followed by a wrong switch reach the else branch, and
                                    // both show the same warning.
                                    if (sParameters[3].Trim().ToLower() == "/tofile")
                                    {
                                        bDump2File = true;
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                }
                                catch
                                {
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                    }
                break;
                // Five tokens carry both switches and a range. The branches below accept the
                // switch pair before the dates, after the dates, or split around them in the order
                // /tofile, dates, /append or /append, dates, /tofile.
                case 5 :
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/tofile" :
                            bDump2File = true;
                            // "/tofile /append FROM TO" or "/tofile FROM TO /append", as with
                            // /append first.
                            bAppend = true;
                            // iFromDate is where the dates start. It is 3 when /append follows
                            // /tofile directly ("/tofile /append FROM TO"), and 2 otherwise
                            // ("/tofile FROM TO /append"). In the second case the fifth token is
                            // checked after the dates parse.
                            int iFromDate = (sParameters[2].Trim().ToLower() == "/append") ? 3 : 2;
                            sFromDateParts = sParameters[iFromDate].Trim().Split(Convert.ToChar("/"));
                            sToDateParts = sParameters[iFromDate + 1].Trim().Split(Convert.ToChar("/"));
                            if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                            {
                                try
                                {
                                    btDay = byte.Parse(sFromDateParts[2].Trim());
                                    btMonth = byte.Parse(sFromDateParts[1].Trim());
                                    btYear = byte.Parse(sFromDateParts[0].Trim());
                                    btDayTo = byte.Parse(sToDateParts[2].Trim());
                                    btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                    btYearTo = byte.Parse(sToDateParts[0].Trim());
                                    
                                    bFromToDate = true;
                                    // Checked only when iFromDate is 2. With iFromDate 3, the
                                    // fifth token is the to-date, which has already been parsed.
                                    if ((iFromDate == 2) && (sParameters[4].Trim().ToLower() != "/append"))
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                }
                                catch
                                {
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                        // With /append first, the accepted shapes are "/append /tofile FROM TO"
                        // and "/append FROM TO /tofile".
                        case "/append" :
                            bAppend = true;
                            switch (sParameters[2].Trim().ToLower())
                            { 
                                case "/tofile" :
                                    bDump2File = true;
                                    // Here both switches come first, so the dates are read from
                                    // tokens 3 and 4.
                                    sFromDateParts = sParameters[3].Trim().Split(Convert.ToChar("/"));
                                    sToDateParts = sParameters[4].Trim().Split(Convert.ToChar("/"));
                                    if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                                    {
                                        try
                                        {
                                            btDay = byte.Parse(sFromDateParts[2].Trim());
                                            btMonth = byte.Parse(sFromDateParts[1].Trim());
                                            btYear = byte.Parse(sFromDateParts[0].Trim());
                                            btDayTo = byte.Parse(sToDateParts[2].Trim());
                                            btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                            btYearTo = byte.Parse(sToDateParts[0].Trim());
                                            
                                            bFromToDate = true;
                                        }
                                        catch
                                        {
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                break;
                                default :
                                    // "/append FROM TO" reads the dates from tokens 2 and 3. The
                                    // last token must then be "/tofile".
                                    sFromDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                                    sToDateParts = sParameters[3].Trim().Split(Convert.ToChar("/"));
                                    if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                                    {
                                        try
                                        {
                                            btDay = byte.Parse(sFromDateParts[2].Trim());
                                            btMonth = byte.Parse(sFromDateParts[1].Trim());
                                            btYear = byte.Parse(sFromDateParts[0].Trim());
                                            btDayTo = byte.Parse(sToDateParts[2].Trim());
                                            btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                            btYearTo = byte.Parse(sToDateParts[0].Trim());

                                            bFromToDate = true;
                                            if (sParameters[4].Trim().ToLower() == "/tofile")
                                            {
                                                bDump2File = true;
                                            }
                                            else
                                            {
                                                bValidCommand = false;

                                                try
                                                {
                                                    e.Handled = true;
                                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                                catch { }
                                            }
                                        }
                                        catch
                                        {
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                break;
                            }
                        break;
                        // With the dates first, the last two tokens must be one /append and one
                        // /tofile, in either order.
                        default:
                            sFromDateParts = sParameters[1].Trim().Split(Convert.ToChar("/"));
                            sToDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                            if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                            {
                                try
                                {
                                    btDay = byte.Parse(sFromDateParts[2].Trim());
                                    btMonth = byte.Parse(sFromDateParts[1].Trim());
                                    btYear = byte.Parse(sFromDateParts[0].Trim());
                                    btDayTo = byte.Parse(sToDateParts[2].Trim());
                                    btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                    btYearTo = byte.Parse(sToDateParts[0].Trim());
                                    
                                    bFromToDate = true;
                                    // Example: "dump 03/01/01 03/01/31 /append /tofile" and the
                                    // same line ending "/tofile /append" both set all three flags.
                                    switch (sParameters[3].Trim().ToLower())
                                    {
                                        case "/append":
                                            bAppend = true;
                                            if (sParameters[4].Trim().ToLower() == "/tofile")
                                            {
                                                bDump2File = true;
                                            }
                                            else
                                            {
                                                bValidCommand = false;

                                                try
                                                {
                                                    e.Handled = true;
                                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                                catch { }
                                            }
                                        break;
                                        case "/tofile":
                                            bDump2File = true;
                                            if (sParameters[4].Trim().ToLower() == "/append")
                                            {
                                                bAppend = true;
                                            }
                                            else
                                            {
                                                bValidCommand = false;

                                                try
                                                {
                                                    e.Handled = true;
                                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                                catch { }
                                            }
                                        break;
                                        // A third token that is neither switch rejects the command
                                        // even though both dates parsed.
                                        default:
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        break;
                                    }
                                }
                                catch
                                {
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                    }
                break;
                case 6:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        // Six tokens are checked branch by branch, and even fully parseable dates
                        // end in the warning. A bad date and a stray sixth token therefore look
                        // the same to the user.
                        case "/tofile" :
                            bDump2File = true;
                            switch (sParameters[2].Trim().ToLower())
                            {
                                case "/append":
                                    bAppend = true;
                                    sFromDateParts = sParameters[3].Trim().Split(Convert.ToChar("/"));
                                    sToDateParts = sParameters[4].Trim().Split(Convert.ToChar("/"));
                                    if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                                    {
                                        try
                                        {
                                            btDay = byte.Parse(sFromDateParts[2].Trim());
                                            btMonth = byte.Parse(sFromDateParts[1].Trim());
                                            btYear = byte.Parse(sFromDateParts[0].Trim());
                                            btDayTo = byte.Parse(sToDateParts[2].Trim());
                                            btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                            btYearTo = byte.Parse(sToDateParts[0].Trim());
                                            
                                            bFromToDate = true;
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                        catch
                                        {
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                break;
                                default:
                                    bValidCommand = false;
                                    
                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                break;
                            }
                        break;
                        case "/append":
                            bAppend = true;
                            switch (sParameters[2].Trim().ToLower())
                            {
                                case "/tofile":
                                    bDump2File = true;
                                    sFromDateParts = sParameters[3].Trim().Split(Convert.ToChar("/"));
                                    sToDateParts = sParameters[4].Trim().Split(Convert.ToChar("/"));
                                    if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                                    {
                                        try
                                        {
                                            btDay = byte.Parse(sFromDateParts[2].Trim());
                                            btMonth = byte.Parse(sFromDateParts[1].Trim());
                                            btYear = byte.Parse(sFromDateParts[0].Trim());
                                            btDayTo = byte.Parse(sToDateParts[2].Trim());
                                            btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                            btYearTo = byte.Parse(sToDateParts[0].Trim());
                                            
                                            bFromToDate = true;
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                        catch
                                        {
                                            bValidCommand = false;

                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        bValidCommand = false;

                                        try
                                        {
                                            e.Handled = true;
                                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch { }
                                    }
                                break;
                                default:
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                break;
                            }
                        break;
                        default:
                            sFromDateParts = sParameters[1].Trim().Split(Convert.ToChar("/"));
                            sToDateParts = sParameters[2].Trim().Split(Convert.ToChar("/"));
                            if (sFromDateParts.Length == 3 && sToDateParts.Length == 3)
                            {
                                try
                                {
                                    btDay = byte.Parse(sFromDateParts[2].Trim());
                                    btMonth = byte.Parse(sFromDateParts[1].Trim());
                                    btYear = byte.Parse(sFromDateParts[0].Trim());
                                    btDayTo = byte.Parse(sToDateParts[2].Trim());
                                    btMonthTo = byte.Parse(sToDateParts[1].Trim());
                                    btYearTo = byte.Parse(sToDateParts[0].Trim());
                                    
                                    bFromToDate = true;
                                    switch (sParameters[3].Trim().ToLower())
                                    {
                                        case "/append":
                                            bAppend = true;
                                            switch (sParameters[4].Trim().ToLower())
                                            {
                                                case "/tofile":
                                                    bDump2File = true;
                                                    bValidCommand = false;

                                                    try
                                                    {
                                                        e.Handled = true;
                                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                    catch { }
                                                break;
                                                default:
                                                    bValidCommand = false;

                                                    try
                                                    {
                                                        e.Handled = true;
                                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                    catch { }
                                                break;
                                            }
                                        break;
                                        case "/tofile":
                                            bDump2File = true;
                                            switch (sParameters[4].Trim().ToLower())
                                            {
                                                case "/append":
                                                    bAppend = true;
                                                    bValidCommand = false;

                                                    try
                                                    {
                                                        e.Handled = true;
                                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                    catch { }
                                                break;
                                                default:
                                                    bValidCommand = false;

                                                    try
                                                    {
                                                        e.Handled = true;
                                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                    catch { }
                                                break;
                                            }
                                        break;
                                        default:
                                            bValidCommand = false;
                                            
                                            try
                                            {
                                                e.Handled = true;
                                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            catch { }
                                        break;
                                    }
                                }
                                catch
                                {
                                    bValidCommand = false;

                                    try
                                    {
                                        e.Handled = true;
                                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                bValidCommand = false;

                                try
                                {
                                    e.Handled = true;
                                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                catch { }
                            }
                        break;
                    }
                break;
                // Seven or more tokens are rejected without examining them.
                default:
                    bValidCommand = false;

                    try
                    {
                        e.Handled = true;
                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch { }
                break;
            }


            // Set dump of device in BCD Format
            if (bValidCommand)
            {
                // Collects the recognised flags into the string that the "/dump" internal command
                // carries to the form.
                string sAppendFormat;
                sAppendFormat = "";

                // Flags are appended in a fixed order (file, append, range), whatever order they
                // were typed in. For example, "dump 03/01/01 03/01/31 /append /tofile" gives
                // "/tofile /append /fromtodate ".
                if (bDump2File)
                {
                    sAppendFormat = "/tofile ";
                }
                if (bAppend)
                {
                    sAppendFormat += "/append ";
                }
                if (bFromToDate)
                {
                    sAppendFormat += "/fromtodate ";
                }

                // The form decides whether a dump may start and receives the flag words, each
                // followed by a space, for example "/tofile /append /fromtodate ". The device is
                // only asked for records when the form returns true.
                bool bDumpAccepted = InternalCommandEvent("/dump", sAppendFormat);
                Application.DoEvents();

                if (bDumpAccepted)
                {
                    byte [] btCommand;
                    // Starts null. Both branches below assign a frame before the send.
                    btCommand = null;
                    if (bFromToDate)
                    {
                        // BCD conversion is delayed until the dump is accepted. Range checks above
                        // happen on the plain values.
                        btDay = (byte)((btDay / 10) * 16 + (btDay % 10));
                        btMonth = (byte)((btMonth / 10) * 16 + (btMonth % 10));
                        btYear = (byte)((btYear / 10) * 16 + (btYear % 10));
                        btDayTo = (byte)((btDayTo / 10) * 16 + (btDayTo % 10));
                        btMonthTo = (byte)((btMonthTo / 10) * 16 + (btMonthTo % 10));
                        btYearTo = (byte)((btYearTo / 10) * 16 + (btYearTo % 10));

                        // Ranged dump frame: a from-date (year, month, day) and a to-date (year,
                        // month, day), then 0xFD as the last byte.
                        btCommand = new byte[] { 0x01, 0x02, 0x19, 00, 00, 00, 00, 00, 00, 0xFD };

                        // Example: the range 03/01/01 to 03/12/29 fills bytes 3 to 8 with 03 01 01
                        // 03 12 29, giving the frame 01 02 19 03 01 01 03 12 29 FD.
                        btCommand[3] = btYear;
                        btCommand[4] = btMonth;
                        btCommand[5] = btDay;
                        btCommand[6] = btYearTo;
                        btCommand[7] = btMonthTo;
                        btCommand[8] = btDayTo;
                    }
                    else
                    {
                        // Full dump frame with no date range. It ends with the same 0xFD byte as
                        // the ranged form.
                        btCommand = new byte[] { 0x01, 0x02, 0x0F, 0xFD };
                    }
                    // The only send in this handler. It is reached when the arguments are valid
                    // and the form has agreed to the dump.
                    RunCommandEvent(btCommand, bshowTextAfterComplete);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Checks the link to the device. Only the bare keyword sends a frame. "/?" shows the usage
        /// line, and any other argument or extra token shows a warning.
        /// </summary>
        private void RunTest(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            //First Exit Dumping Mode 
            InternalCommandEvent("/exitdumping", "");
            Application.DoEvents();

            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;

            // Takes no arguments apart from an optional /?.
            if (sParameters.Length > 2)
            {
                try
                {
                    e.Handled = true;
                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch { }

                return;
            }


            bool bValidCommand = true;            
            // Exactly one argument may be given here, and both of its branches clear
            // bValidCommand. Any argument at all, even a valid "/?", therefore stops the send.
            if (sParameters.Length == 2)
            {
                switch (sParameters[1].Trim().ToLower())
                { 
                    case "/?":
                        bValidCommand = false;
                        e.Handled = true;
                        // The usage text lists the same five aliases that Run accepts for this
                        // handler.
                        InternalCommandEvent("/?", "(Test | Con | Conn | Connection | Connections) ");
                        Application.DoEvents();
                    break;
                    default:
                        bValidCommand = false;

                        try
                        {
                            e.Handled = true;
                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        catch { }
                    break;
                }
            }

            if (bValidCommand)
            {
                // Three-byte link test frame. The device reply is handled by whatever receives
                // RunCommandEvent.
                byte[] btMessage = new byte[3] { 0x01, 0x02, 0x12 };
                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Resets the device. It uses the same argument rules as the link test: the bare keyword
        /// sends, "/?" shows the usage line, and anything else shows a warning.
        /// </summary>
        private void RunReset(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            //First Exit Dumping Mode 
            InternalCommandEvent("/exitdumping", "");
            Application.DoEvents();

            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;

            // More than one argument is rejected before the second token is looked at.
            if (sParameters.Length > 2)
            {
                try
                {
                    e.Handled = true;
                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch { }

                return;
            }


            bool bValidCommand = true;            
            if (sParameters.Length == 2)
            {
                switch (sParameters[1].Trim().ToLower())
                { 
                    case "/?":
                        bValidCommand = false;
                        e.Handled = true;
                        InternalCommandEvent("/?", "Reset ");
                        Application.DoEvents();
                    break;
                    default:
                        bValidCommand = false;

                        try
                        {
                            e.Handled = true;
                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        catch { }
                    break;
                }
            }

            if (bValidCommand)
            {
                // Four-byte reset frame.
                byte[] btMessage = new byte[4] { 0x01, 0x02, 0x1B, 0x54 };
                // The frame has no variable parts, so every accepted reset sends the same four
                // bytes.
                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Turns device monitoring on or off. Exactly one switch, /on or /off, is required. A bare
        /// "mon" has one token, falls to the default branch below and is rejected, even though bOn
        /// starts true.
        /// </summary>
        private void RunMonitoring(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            //First Exit Dumping Mode 
            InternalCommandEvent("/exitdumping", "");
            Application.DoEvents();

            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;
            // Starts true but only matters after a switch has been read. The bare keyword is
            // rejected before the value is used.
            bool bOn = true;

            switch (sParameters.Length)
            {
                case 2:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        case "/?":
                            bValidCommand = false;
                            e.Handled = true;
                            InternalCommandEvent("/?", "(Monitoring | Mon) (/on | /off) ");
                            Application.DoEvents();
                        break;
                        // "mon /on" keeps bOn true and leads to the frame ending 0x54.
                        case "/on":
                            bOn = true;
                        break;
                        // "mon /off" clears bOn and leads to the frame ending 0x46.
                        case "/off":
                            bOn = false;
                        break;
                        default:
                            bValidCommand = false;
                            
                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        break;
                    }
                break;
                // Giving /on or /off together with any second token is rejected with its own
                // message.
                case 3:
                    switch (sParameters[1].Trim().ToLower())
                    { 
                        // The second argument is never examined here. "mon /on /off" and "mon /on
                        // x" both get the same message.
                        case "/on" :
                            bOn = true;
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_use_on_with_off").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        break;
                        case "/off" :
                            bOn = false;
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_use_on_with_off").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        break;
                        // Three tokens where the first argument is not a switch get the generic
                        // bad-parameter warning instead of the on/off message.
                        default:
                            bValidCommand = false;

                            try
                            {
                                e.Handled = true;
                                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch { }
                        break;
                    }
                break;
                // Reached with the bare keyword or with four or more tokens.
                default:
                    bValidCommand = false;

                    try
                    {
                        e.Handled = true;
                        MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch { }
                break;
            }


            if (bValidCommand)
            {
                byte[] btMessage;
                btMessage = null;
                if (bOn)
                {
                    // The monitoring frame shares command byte 0x17. Only the last byte differs
                    // between on (0x54) and off (0x46).
                    btMessage = new byte[4] { 0x01, 0x02, 0x17, 0x54 };
                }
                else
                {
                    btMessage = new byte[4] { 0x01, 0x02, 0x17, 0x46 };
                }

                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Clear only affects the form's own display through internal commands and never talks to
        /// the device. With no argument it sends "/ca", /c sends "/cc", and /d sends "/cr".
        /// </summary>
        private void RunClear(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;

            // More than one argument is rejected before any switch is checked.
            if (sParameters.Length > 2)
            {
                try
                {
                    e.Handled = true;
                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch { }
                return;
            }

            if (sParameters.Length == 2)
            {
                switch (sParameters[1].Trim().ToLower())
                { 
                    // The usage line names both switches. With no switch, the "/ca" action at the
                    // end is used.
                    case "/?":
                        e.Handled = true;
                        InternalCommandEvent("/?", "Clear [/c] | [/d]");
                        Application.DoEvents();
                    break;
                    case "/c":
                        e.Handled = true;
                        InternalCommandEvent("/cc", "");
                        Application.DoEvents();
                    break;
                    case "/d":
                        // Sends "/cr" to the form. Like the other clear actions, it needs nothing
                        // from the device.
                        InternalCommandEvent("/cr", "");
                        Application.DoEvents();
                    break;
                    default:
                     try
                        {
                            e.Handled = true;
                            MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        catch { }
                    break;
                }
            
                // Returns so that none of the argument paths falls through to the bare-command
                // "/ca" action below.
                return;
            }

            e.Handled = true;
            InternalCommandEvent("/ca", "");
            Application.DoEvents();
        }

        /// <summary>
        /// Forwards a request for the command list to the form as "/commands". "commands /?" counts
        /// as an extra token and is rejected like any other argument.
        /// </summary>
        private void RunCommands(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;

            // The command list takes no arguments.
            if (sParameters.Length > 1)
            {
                try
                {
                    e.Handled = true;
                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch { }

                return;
            }


            InternalCommandEvent("/commands", "");
            Application.DoEvents();
        }

        /// <summary>
        /// Builds the full usage text and passes it to the form through the same "/?" internal
        /// command that each handler uses for its one-line usage. Any argument, including "/?", is
        /// rejected.
        /// </summary>
        private void RunHelp(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;

            if (sParameters.Length > 1)
            {
                try
                {
                    e.Handled = true;
                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch { }

                return;
            }


            string sCommandList;
            // This text must be updated by hand when a command or alias is added to the switch in
            // Run.
            sCommandList = "Command List :\r\n"+
                           "\tTest | Con | Conn | Connection | Connections \r\n" +
                           "\tTime [hh:mm:ss]\r\n" +
                           "\tDate [yy/mm/dd/dw=(Sun|Mon|Tus|Wed|Thr|Fri|Sat)]\r\n" +
                           "\tMonitoring | Mon (/on | /off) \r\n" +
                           "\tDump [(yy/mm/dd) (yy/mm/dd)][/tofile [/append]]\r\n" +
                           "\tReset \r\n" +
                           "\tCom | Comm | Command | Commands\r\n" +
                           "\tClear [/c] | [/d]\r\n" +
                           "\tMessage | Mess | Mes | Send (Card Number) ('First Line Message') ('Second Line Message')\r\n" +
                           "\tAdd (Card Number)\r\n" +
                           "\tDelete | Del (Card Number)\r\n" +
                           "\tPassword | Pass (Password)\r\n" +
                           "\tHelp | ?\r\n" +
                           "\r\nUse /? with each command to get its short help.\r\n" ;
            // Uses the "/?" action, so the form receives the full list by the same route as each
            // command's one-line usage.
            InternalCommandEvent("/?", sCommandList);
            Application.DoEvents();
        }

        /// <summary>
        /// Sends a two-row text message tied to a card number. The tokens after the number are
        /// joined back into two single-quoted rows. Each row is truncated and passed through
        /// CMessageConvert, and the bytes are written into a fixed 37-byte frame. Unlike the time
        /// or date handlers, it raises no "/exitdumping" first.
        /// </summary>
        private void RunSendMessage(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;


            // At least a card number plus one token per row is needed: "mess 5 'a' 'b'" is four
            // tokens.
            if (sParameters.Length < 4)
            {
                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // The card number must be the first argument. "mess 'hi' 'there'" fails to parse here,
            // because a quote is not a digit.
            int iCardNum = 0;
            try
            {
                iCardNum = Int32.Parse(sParameters[1].Trim());
            }
            catch
            {
                bValidCommand = false;

                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            
            if (bValidCommand)
            {
                string sFirstRowMessage = "";
                string sSecondRowMessage = "";

                bool bSrm1R = false; // Single Row Message 1 is Right
                bool bFrm1S = false; // First Part of Row Message 1 is Start
                bool bFrm1E = false; // First Part of Row Message 1 is End
                bool bSrm1E = false; // Single Row Message 1 is End
                bool bSrm2R = false; // Single Row Message 2 is Right
                bool bFrm2S = false; // First Part of Row Message 2 is Start
                bool bFrm2E = false; // First Part of Row Message 2 is End
                bool bSrm2E = false; // Single Row Message 2 is End

                // Checked in both loop conditions, so setting it anywhere ends the inner and outer
                // loops together.
                bool bEOC = false;

                // Rebuilds the two quoted rows from the space-split tokens, starting after the
                // card number. Each row must open and close with a single quote. A space is put
                // back at every token end that falls inside a quote, so 'Hello world' becomes
                // "Hello world". Any character outside the quotes before the second row opens
                // stops the scan. Text after the second closing quote is ignored.
                for (int i = 2; i < sParameters.Length && !bEOC; i++)
                {
                    // The scan walks characters rather than tokens, so a quote can open or close
                    // inside a token. Trace of "mess 5 'Hi there' 'Bye'": the token "'Hi" opens
                    // row 1 and adds "Hi " at its end. The token "there'" adds "there" and closes
                    // the row, giving "Hi there". The token "'Bye'" then opens and closes row 2 as
                    // "Bye".
                    for (int j = 0; j < sParameters[i].Length && !bEOC; j++)
                    {
                        if (!bSrm1R)
                        {
                            if (!bFrm1S)
                            {
                                // The first character after the card number must be a quote. In
                                // "mess 5 Hi 'x'" the scan stops at once, row 1 is never closed,
                                // and the command is rejected below.
                                if (sParameters[i][j] == '\'')
                                    bFrm1S = true;
                                else
                                    bEOC = true;
                            }
                            else if (!bFrm1E)
                            {
                                if (sParameters[i][j] == '\'')
                                {
                                    bFrm1E = true;
                                    bSrm1R = true;
                                }
                                else
                                {
                                    sFirstRowMessage = sFirstRowMessage + sParameters[i][j];
                                    // Stands in for the space that Split removed between tokens.
                                    // It is not added when the token's last character is the
                                    // closing quote.
                                    if ((j + 1) == sParameters[i].Length) sFirstRowMessage = sFirstRowMessage + " ";
                                }
                            }
                            else
                                bEOC = true;
                        }
                        else if (!bSrm2R)
                        {
                            // Row 2 must also begin with a quote. Both rows may share one token:
                            // "'a''b'" gives row 1 "a" and row 2 "b". A stray word between the
                            // rows, as in "'a' x 'b'", stops the scan before row 2 opens.
                            if (!bFrm2S)
                            {
                                if (sParameters[i][j] == '\'')
                                    bFrm2S = true;
                                else
                                    bEOC = true;
                            }
                            else if (!bFrm2E)
                            {
                                if (sParameters[i][j] == '\'')
                                {
                                    bFrm2E = true;
                                    bSrm2R = true;
                                }
                                else
                                {
                                    // Works the same way as row 1. Each token break inside the
                                    // quotes becomes exactly one space, so "'x y'" gives "x y"
                                    // even if several spaces were typed between the words.
                                    sSecondRowMessage = sSecondRowMessage + sParameters[i][j];
                                    if ((j + 1) == sParameters[i].Length) sSecondRowMessage = sSecondRowMessage + " ";
                                }
                            }
                            else
                                bEOC = true;
                        }
                        else
                            bEOC = true;
                    }
                }

                // Both rows must be closed quoted strings. A missing or unterminated row rejects
                // the whole command before anything is sent. An empty pair of quotes is allowed
                // and gives a blank row.
                if ((!bSrm1R) || (!bSrm2R))
                {
                    bValidCommand = false;

                    e.Handled = true;
                    MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                // A new converter is created for each message, so nothing is carried over from one
                // message to the next.
                CMessageConvert cMessageConvert = new CMessageConvert();
                // The first row is capped at 16 characters so that it fills bytes 5-20 exactly and
                // never runs into the second row's slot at byte 21.
                if (sFirstRowMessage.Length > 16)
                {
                    sFirstRowMessage = sFirstRowMessage.Substring(0, 16);
                }
                // Conversion happens after truncation, so the length cap applies to the typed
                // characters. Each converted char is later cast to a byte, so only its low 8 bits
                // reach the device.
                sFirstRowMessage = cMessageConvert.ConvertWinMessageToDosMessage(sFirstRowMessage);

                // The second row is capped at 15 characters, not 16, because its slot starts at
                // byte 21 and must stop before byte 36. A 16th character would overwrite the
                // closing 0x01.
                if (sSecondRowMessage.Length > 15)
                {
                    sSecondRowMessage = sSecondRowMessage.Substring(0, 15);
                }
                sSecondRowMessage = cMessageConvert.ConvertWinMessageToDosMessage(sSecondRowMessage);

                if (bValidCommand)
                {
                    int i,j;
                    // Fixed 37-byte frame. Bytes 3-4 hold the card number, bytes 5-20 hold the
                    // first row (16 characters), bytes 21-35 hold the second row (15 characters),
                    // and byte 36 is the closing 0x01. Unused row positions stay 0x20, so a short
                    // message is space-padded on the right.
                    byte[] btMessage = { 0x01, 0x02, 0x15, 00, 00, 0x20, 0x20, 0x20, 0x20, 0x20,0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 
                                       0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 
                                       0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20,0x20, 0x20, 0x01};
                    
                    // The card number goes out low byte first, as plain binary rather than BCD.
                    // For example, 1000 becomes 0xE8, 0x03. Only numbers 0-65535 fit in these two
                    // bytes.
                    btMessage[3] = (byte)(iCardNum % 256);
                    btMessage[4] = (byte)(iCardNum / 256);

                    // Copies row 1 from byte 5 onward, one byte per converted character. Positions
                    // that are not reached keep their 0x20 padding.
                    i = 5; j = 0;
                    while (j < sFirstRowMessage.Length)
                    {
                        btMessage[i++] = (byte)sFirstRowMessage[j++];
                    }

                    // Row 2 always starts at byte 21, whatever the length of row 1. A short first
                    // row leaves padding between the rows instead of moving the second row
                    // forward.
                    i = 21; j = 0;
                    while (j < sSecondRowMessage.Length)
                    {
                        btMessage[i++] = (byte)sSecondRowMessage[j++];
                    }

                    // Written after both copy loops, so byte 36 holds 0x01 whatever the loops
                    // wrote before it.
                    btMessage[36] = 0x01;

                    RunCommandEvent(btMessage, bshowTextAfterComplete);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Adds a card number to the device. The number must be a whole number from 0 to 9999 and
        /// is packed as BCD, unlike the plain binary card number in the message frame. No
        /// "/exitdumping" is raised first.
        /// </summary>
        private void RunAddCard(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;

            // The bare keyword is rejected. Tokens after the number are ignored, so "add 12 x"
            // still adds card 12. "add /?" fails the number parse and shows the warning rather
            // than a usage line.
            if (sParameters.Length < 2)
            {
                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int iCardNum = 0;
            try
            {
                iCardNum = Int32.Parse(sParameters[1].Trim());
                // The frame holds four BCD digits.
                if ((iCardNum < 0) || (iCardNum > 9999))
                {
                    // Thrown only to reach the shared catch, so an out-of-range number gets the
                    // same warning as text that is not a number. Example: 10000 passes the parse
                    // but ends here.
                    throw new Exception();
                }
            }
            catch
            {
                bValidCommand = false;

                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (bValidCommand)
            {
                byte[] btMessage = { 0x01, 0x02, 0x2A, 00, 00 };
                // Packs the card number as four BCD digits in two bytes, high pair first. For
                // example, 1234 becomes 0x12, 0x34.
                btMessage[3] = (byte)((byte)(iCardNum / 100) / 10 * 16 + (byte)(iCardNum / 100) % 10);
                btMessage[4] = (byte)((byte)(iCardNum % 100) / 10 * 16 + (byte)(iCardNum % 100) % 10);

                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Removes a card number from the device. The argument rules and BCD packing are the same
        /// as for adding a card, and only the command byte of the frame differs.
        /// </summary>
        private void RunDeleteCard(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;

            // As with adding, tokens after the number are ignored, and "/?" is rejected as a
            // non-number.
            if (sParameters.Length < 2)
            {
                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int iCardNum = 0;
            try
            {
                iCardNum = Int32.Parse(sParameters[1].Trim());
                // The frame holds four BCD digits.
                if ((iCardNum < 0) || (iCardNum > 9999))
                {
                    throw new Exception();
                }
            }
            catch
            {
                bValidCommand = false;

                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (bValidCommand)
            {
                byte[] btMessage = { 0x01, 0x02, 0x29, 00, 00 };
                // Same four-digit BCD packing as adding a card. For example, 507 becomes 0x05,
                // 0x07.
                btMessage[3] = (byte)((byte)(iCardNum / 100) / 10 * 16 + (byte)(iCardNum / 100) % 10);
                // Example: 9999 gives 0x99, 0x99, the largest value these two BCD bytes can hold.
                // 0 gives 0x00, 0x00.
                btMessage[4] = (byte)((byte)(iCardNum % 100) / 10 * 16 + (byte)(iCardNum % 100) % 10);

                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sends a new numeric password of up to eight digits. The value is parsed only to check
        /// its range and length. The frame is then built from the typed characters, each one mapped
        /// through a fixed table to one byte.
        /// </summary>
        private void RunSetPassword(object sender, KeyPressEventArgs e, string[] sParameters)
        {
            // Initial Param
            ResourceManager rm = new ResourceManager("BradaLin.Properties.BradaLin", Assembly.GetExecutingAssembly());
            rm.IgnoreCase = false;
            bool bshowTextAfterComplete = false;
            bool bValidCommand = true;

            // The bare keyword is rejected. Only the first argument is used, so anything after the
            // password is ignored.
            if (sParameters.Length < 2)
            {
                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Int64 ilPassword = 0;
            try
            {
                ilPassword = Int64.Parse(sParameters[1].Trim());
                // Limits the password to at most eight decimal digits, matching the eight slots at
                // bytes 3-10; the typed text fills the slots, so it may not be longer either.
                if ((ilPassword < 0) || (ilPassword > 99999999) || (sParameters[1].Trim().Length > 8))
                {
                    throw new Exception();
                }
            }
            catch
            {
                bValidCommand = false;

                e.Handled = true;
                MessageBox.Show(rm.GetObject("message_invalid_parameters").ToString(), rm.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (bValidCommand)
            {
                // Every password slot starts as 0x30. A password shorter than eight digits leaves
                // its trailing slots at 0x30.
                byte[] btMessage = {0x01, 0x02, 0x0C, 0x30, 0x30, 0x30, 0x30, 0x30, 0x30, 0x30, 0x30};
               

                // iIndex advances together with i, so character i is written to byte 3 + i. The
                // length check above keeps iIndex at 10 or below, inside the 11-byte frame.
                int iIndex = 3;
                char chChar;
                String sValue = sParameters[1].Trim();

                // Each typed character is written to the next slot through the fixed table below,
                // starting at byte 3. The loop runs over the trimmed text, not the parsed number,
                // so leading zeros or a leading '+' still take slots. Any character that is not a
                // digit falls to 0x30.
                for (int i = 0; i < sValue.Length; i++, iIndex++)
                {
                    chChar = sValue[i];

                    switch (chChar)
                    {
                        // Example: "42" writes the table entries for '4' and '2' into bytes 3 and
                        // 4 and leaves bytes 5 to 10 at 0x30. Changing any entry in this table
                        // changes what is sent for that digit.
                        case '0':
                            btMessage[iIndex] = 0x17;
                            break;

                        case '1':
                            btMessage[iIndex] = 0x13;
                            break;

                        case '2':
                            btMessage[iIndex] = 0x12;
                            break;

                        case '3':
                            btMessage[iIndex] = 0x11;
                            break;

                        case '4':
                            btMessage[iIndex] = 0x0E;
                            break;

                        case '5':
                            btMessage[iIndex] = 0x0D;
                            break;

                        case '6':
                            btMessage[iIndex] = 0x0C;
                            break;

                        case '7':
                            btMessage[iIndex] = 0x09;
                            break;

                        case '8':
                            btMessage[iIndex] = 0x08;
                            break;

                        case '9':
                            btMessage[iIndex] = 0x07;
                            break;

                        default:
                            btMessage[iIndex] = 0x30;
                            break;
                    }
                }

                RunCommandEvent(btMessage, bshowTextAfterComplete);
                Application.DoEvents();
            }
        }
    }
}
