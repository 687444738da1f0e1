/*
 * Runs a one-pass console extract: it checks the save directory, writes system-info.txt, then for
 * each extract turned on in settings loads records through its Data class and writes one ToString
 * line per record to a fixed .txt file there. WriteTerms must run before WriteMasterSchedule,
 * because it leaves the loaded terms in _terms for the schedule query. When SFTP is on, Main
 * starts a worker thread that uploads the same file names, and Main blocks on _sftpLock until the
 * worker releases it. The worker starts a spinner thread per file and stops it through the
 * volatile _sftpUploading flag. All console output goes through Write and WriteLine, which pad
 * each row so that carriage-return progress text is overwritten in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Tamir.SharpSsh;
using AeriesExtract.Data;

namespace AeriesExtract
{
    internal class Program
    {
        /// <summary>
        /// Loaded list of terms, set only in WriteTerms and read only in WriteMasterSchedule. It
        /// stays null when the terms extract is off; GetSchedules then returns null and
        /// mastschd.txt is written empty.
        /// </summary>
        private static List<Term> _terms;
        /// <summary>
        /// Hand-off between Main and the upload worker. The worker releases it once, in its finally
        /// block, after any _sftpError has been stored.
        /// </summary>
        private static Semaphore _sftpLock;
        /// <summary>
        /// Raised by the upload loop before each file's spinner starts, and lowered after that
        /// file's Put returns or throws. The spinner thread only reads it.
        /// </summary>
        private static volatile bool _sftpUploading;
        /// <summary>
        /// Exception that escaped the upload loop, such as one from Connect. It stays null when
        /// every failure was per-file, because those are printed and swallowed inside the loop.
        /// </summary>
        private static Exception _sftpError;
        /// <summary>
        /// One column short of the buffer width, so a padded row never reaches the last column and
        /// the trailing \r in Write returns to the start of the same row. It is read once when the
        /// class initializes, so resizing the console later doesn't change it.
        /// </summary>
        private static int _conWidth = Console.BufferWidth - 1;
        /// <summary>
        /// Spinner frames. t_SFTPProgress shows the next one every 250 ms and wraps after the
        /// fourth.
        /// </summary>
        private static char[] _progressChars = new char[] { '\\', '|', '/', '-' };

        /// <summary>
        /// Every exception that escapes the body, including one rethrown from the upload worker, is
        /// caught below. It is printed with the assembly version and full dump, and the method then
        /// waits for Enter. A run that completes prints its duration and returns without waiting.
        /// </summary>
        private static void Main(string[] args)
        {
            try
            {
                // Counter readings taken at start and end. Their difference divided by the
                // frequency is the elapsed time in seconds used for the closing message.
                long startCount, endCount, frequency;
                Win32.QueryPerformanceFrequency(out frequency);
                Win32.QueryPerformanceCounter(out startCount);

                WriteLine("Starting Northwind Learning extract...\r\n");

                // Used only in messages telling the user where the .config file is expected. This
                // is the working directory, which can differ from the executable's folder when the
                // program is launched from elsewhere.
                string currentDirectory = Directory.GetCurrentDirectory();
                if (!string.IsNullOrEmpty(currentDirectory))
                    WriteLine("\r\nUsing configuration located here, '" + currentDirectory + "\\AeriesExtract.exe.config'.");

                // Write leaves the cursor on this row, so the next message, which starts with \r,
                // replaces this text instead of following it.
                Write("Validating save directory...");
                string saveLocation = Settings.SaveLocation;
                // An empty setting only produces guidance text here. Nothing returns, and
                // execution carries on to the directory step with the same value.
                if (string.IsNullOrEmpty(saveLocation))
                {
                    WriteLine("\rNo save path specificed.");
                    try
                    {
                        WriteLine("\r\nPlease update setting in the AeriesExtract.exe.config file.");
                        if (!string.IsNullOrEmpty(currentDirectory))
                            WriteLine("\r\nThe file above should be located here, " + currentDirectory + ".");
                    }
                    catch (Exception ex)
                    {
                        WriteLine("Error: " + ex.Message);
                    }
                }

                // Errors from the existence check or from creation are printed with the version
                // and dump but not rethrown, so the run proceeds to the extract writes either way.
                try
                {
                    if (!Directory.Exists(saveLocation))
                        Directory.CreateDirectory(saveLocation);
                }
                catch (Exception ex)
                {
                    WriteLine("\r\n\r\nAn error has occured, please send the below information to the developers:");
                    WriteLine("\r\nVersion: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    WriteLine("\r\nError: Unable to create save path.");
                    WriteLine("\r\nError Dump:\r\n" + ex.ToString());
                }

                // The leading \r returns to the start of the 'Validating save directory...' row
                // and replaces it.
                WriteLine("\rSaving files to '" + saveLocation + "'.");

                // system-info.txt has no Include- setting. It is rewritten on every run, and it is
                // also the one name in the upload list with no skip check.
                WriteSettings(saveLocation);

                // Each Include- key gates one extract. Files are never deleted, so a file left by
                // an earlier run stays in the save directory when its extract is off; the upload
                // loop checks the same keys so that such a file is not sent.
                if (Settings.ShouldIncludeExtract("Include-Sites"))
                    WriteSites(saveLocation);
                // Keep terms ahead of schedules: WriteTerms stores its list in _terms, and
                // WriteMasterSchedule passes whatever is there to GetSchedules.
                if (Settings.ShouldIncludeExtract("Include-Terms"))
                    WriteTerms(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Courses"))
                    WriteCourses(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Students"))
                    WriteStudents(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Enrollments"))
                    WriteEnrollment(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Users"))
                    WriteUsers(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Schedules"))
                    WriteMasterSchedule(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Rosters"))
                    WriteRoster(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Contacts"))
                    WriteContacts(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Transcripts"))
                    WriteTranscripts(saveLocation);
                // Only the programs extract has a handler of its own. A failure there is printed
                // and the run goes on to attendance and the rest. A failure in any other extract
                // jumps to the outer catch and skips the later extracts and the upload.
                if (Settings.ShouldIncludeExtract("Include-Programs"))
                {
                    try
                    {
                        WritePrograms(saveLocation);
                    }
                    catch (Exception ex)
                    {
                        WriteLine("\r\n\r\nAn error has occured, please send the below information to the developers:");
                        WriteLine("\r\nVersion: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                        WriteLine("\r\nError: " + ex.Message);
                        WriteLine("\r\nError Dump:\r\n" + ex.ToString());
                    }
                }
                // One key drives three files, written in this order: flags, periods, then
                // attendance rows. The upload loop skips all three together under the same key.
                if (Settings.ShouldIncludeExtract("Include-Attendance"))
                {
                    WriteAttendFlags(saveLocation);
                    WriteAttendPers(saveLocation);
                    WriteAttend(saveLocation);
                }
                if (Settings.ShouldIncludeExtract("Include-Language"))
                    WriteLanguage(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-HealthTb"))
                    WriteHealthTb(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Vaccinations"))
                    WriteHealthVaccinations(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-ImmSummary"))
                    WriteImmSummary(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-Discipline"))
                    WriteDiscipline(saveLocation);
                if (Settings.ShouldIncludeExtract("Include-SpecialEd"))
                    WriteSpecialEd(saveLocation);

                // The semaphore starts with no count, so WaitOne blocks the main thread until the
                // upload thread releases it in its finally block, even when uploads fail. A failed
                // connection is then reported as the run's error.
                if (Settings.SFTPEnabled)
                {
                    WriteLine("\r\nConnecting to SFTP Server...");
                    _sftpLock = new Semaphore(0, 1);
                    // The save path goes to the worker as its start argument. Main waits on the
                    // semaphore for the worker to finish rather than joining the thread.
                    new Thread(new ParameterizedThreadStart(t_SFTPProcessing)) { Priority = ThreadPriority.Normal }.Start(saveLocation);
                    _sftpLock.WaitOne();
                    // The worker's stored exception is raised here on the main thread, so the
                    // outer catch prints its message and dump just as for a failed extract, and
                    // 'File upload complete!' is not printed.
                    if (_sftpError != null)
                        throw _sftpError;
                    WriteLine("File upload complete!");
                }

                Win32.QueryPerformanceCounter(out endCount);

                // Example: 3725.5 s gives hours 1. For minutes, (int)(125.5) is 125, and 125 / 60
                // is 2 by integer division. 3725.5 % 60 gives 5.5 seconds, so the time prints as
                // 01:02:05.5. A run of 42.25 s prints as 42.25 seconds.
                double elapsed = (double)(endCount - startCount) / frequency;
                int hours = (int)(elapsed / 3600d);
                int minutes = (int)(elapsed % 3600d) / 60;
                double seconds = elapsed % 60d;

                // Hours are shown only when non-zero, and minutes then show as 00, so 3605 s
                // prints 01:00:05. Below an hour, minutes appear only when non-zero.
                if (hours > 0)
                    WriteLine(string.Format("\r\n\r\nExtract completed in {0:00}:{1:00}:{2:00.#####}.", hours, minutes, seconds));
                else if (minutes > 0)
                    WriteLine(string.Format("\r\n\r\nExtract completed in {0:00}:{1:00.#####}.", minutes, seconds));
                else
                    WriteLine(string.Format("\r\n\r\nExtract completed in {0:0.#####} seconds.", seconds));

                WriteLine("\r\nDone.");
            }
            catch (Exception ex)
            {
                WriteLine("\r\n\r\nAn error has occured, please send the below information to the developers:");
                WriteLine("\r\nVersion: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                WriteLine("\r\nError: " + ex.Message);
                WriteLine("\r\nError Dump:\r\n" + ex.ToString());
                WriteLine("\r\n\r\nPress any key to exit.");
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Worker body, started by Main with the save path as its argument. It connects once and
        /// uploads each enabled file in list order, with a spinner per file. Per-file failures are
        /// printed and the loop keeps going. Anything thrown outside the per-file try is stored in
        /// _sftpError, and the finally closes the connection and releases Main.
        /// </summary>
        public static void t_SFTPProcessing(object obj)
        {
            string saveLocation = obj as string;
            // Must match the names the Write methods create. The order here is upload order, not
            // extract order.
            string[] files = new string[]
            {
                "sites.txt", "terms.txt", "courses.txt", "studemo.txt", "enrollment.txt", "users.txt",
                "mastschd.txt", "roster.txt", "contacts.txt", "transcripts.txt", "programs.txt",
                "attend_flags.txt", "attend_pers.txt", "attendance.txt", "language.txt", "health_tb.txt",
                "health_vaccinations.txt", "health_immunization_summary.txt", "discipline.txt",
                "specialed.txt", "system-info.txt"
            };

            // Host, user name and password come from settings. Connect below opens the session; if
            // it throws, no file is tried and the error ends up in _sftpError.
            Sftp sftp = new Sftp(Settings.SFTPHost, Settings.SFTPUserName, Settings.SFTPPassword);
            try
            {
                sftp.Connect();
                foreach (string fileName in files)
                {
                    // Each check skips a file whose extract is turned off, and one key covers all
                    // three attendance files. A name with no check, system-info.txt here, always
                    // goes on to the upload step. Adding a file to the list also means adding its
                    // check, or it is sent even when its extract is off.
                    if (!Settings.ShouldIncludeExtract("Include-Attendance") && (fileName == "attend_flags.txt" || fileName == "attend_pers.txt" || fileName == "attendance.txt"))
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Contacts") && fileName == "contacts.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Courses") && fileName == "courses.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Enrollments") && fileName == "enrollment.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Programs") && fileName == "programs.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Rosters") && fileName == "roster.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Schedules") && fileName == "mastschd.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Sites") && fileName == "sites.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Students") && fileName == "studemo.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Transcripts") && fileName == "transcripts.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Terms") && fileName == "terms.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Users") && fileName == "users.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Language") && fileName == "language.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-HealthTb") && fileName == "health_tb.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Vaccinations") && fileName == "health_vaccinations.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-ImmSummary") && fileName == "health_immunization_summary.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-Discipline") && fileName == "discipline.txt")
                        continue;
                    if (!Settings.ShouldIncludeExtract("Include-SpecialEd") && fileName == "specialed.txt")
                        continue;

                    // The flag is raised before Start, so the new spinner sees it set and shows at
                    // least one frame. A new thread is made for each file because the previous one
                    // has already ended at Join.
                    _sftpUploading = true;
                    Thread progress = new Thread(new ParameterizedThreadStart(t_SFTPProgress)) { Priority = ThreadPriority.Normal };
                    progress.Start(fileName);

                    try
                    {
                        string filePath = Path.Combine(saveLocation, fileName);
                        // A file that isn't on disk is passed over without an error message.
                        if (File.Exists(filePath))
                            sftp.Put(filePath);
                    }
                    catch (Tamir.SharpSsh.jsch.SftpException ex)
                    {
                        // The library's SftpException carries its text in the lowercase message
                        // field, and only this handler names the file. This catch must stay ahead
                        // of the general catch below, which would otherwise take these exceptions.
                        WriteLine("FTP Error: " + ex.message + " (file '" + fileName + "')\r\n" + ex.StackTrace);
                    }
                    catch (Exception ex)
                    {
                        WriteLine("FTP Error: " + ex.Message + "\r\n" + ex.StackTrace);
                    }

                    // Lowered on both the success and failure paths, so the spinner's loop always
                    // ends and the Join below returns.
                    _sftpUploading = false;
                    // Waits for the progress thread to see the cleared flag and print its
                    // completion line before the next file starts its own spinner.
                    progress.Join();
                }
            }
            catch (Exception ex)
            {
                // A server that can't be reached or refuses the login ends the run in Main.
                _sftpError = ex;
            }
            finally
            {
                // Release comes after any _sftpError write in the catch, so Main sees the stored
                // error as soon as WaitOne returns.
                sftp.Close();
                _sftpLock.Release();
            }
        }

        /// <summary>
        /// Spinner thread for one file. It redraws the same row with the file name and the next
        /// frame until _sftpUploading clears, then writes the completion line that ends the row.
        /// Example: index values 0, 1, 2, 3, 4 pick frames 0, 1, 2, 3, 0 through index % 4.
        /// </summary>
        public static void t_SFTPProgress(object obj)
        {
            string fileName = obj as string;
            int index = 0;
            // The flag is volatile, and the upload loop joins this thread before the next file
            // sets it again, so only one spinner runs at a time.
            while (_sftpUploading)
            {
                // The trailing \r makes Write pad the row and return to its start, so each frame
                // replaces the previous one.
                Write(string.Format("Uploading '{0}'... {1}\r", fileName, _progressChars[index++ % _progressChars.Length]));
                Thread.Sleep(250);
            }

            WriteLine(string.Format("Upload of file '{0}' complete!", fileName));
        }

        /// <summary>
        /// Creates or overwrites system-info.txt with the text from SystemInfo.GetInfo. The false
        /// argument turns off appending, so the previous run's text is replaced.
        /// </summary>
        public static void WriteSettings(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "system-info.txt"), false))
            {
                writer.Write(SystemInfo.GetInfo());
                writer.Close();
            }
        }

        /// <summary>
        /// Has the same shape as the other Write methods. The writer opens and truncates the file
        /// before the load, so a null list, or a load that throws, still leaves an empty file
        /// behind. Each record then gets one progress row and one ToString line.
        /// </summary>
        public static void WriteSites(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "sites.txt"), false))
            {
                // Both status lines end in \r, so 'Site load complete.' replaces 'Loading
                // sites...' on the same row, and the first progress row replaces that.
                Write("Loading sites...\r");
                List<Site> sites = Sites.GetSites();
                Write("Site load complete.\r");
                if (sites != null)
                {
                    int index = 1;
                    foreach (Site site in sites)
                    {
                        // PadRight(25) keeps the count and percentage in one column as site IDs
                        // vary in length. index++ passes 1 for the first site and sites.Count for
                        // the last, which shows 100%.
                        WriteDetails(string.Format("Writing Site {0}", site.SiteId).PadRight(25), sites.Count, index++);
                        writer.WriteLine(site.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Site extract complete.");
        }

        /// <summary>
        /// Besides writing terms.txt, keeps the loaded list in _terms for WriteMasterSchedule.
        /// </summary>
        public static void WriteTerms(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "terms.txt"), false))
            {
                Write("Loading terms...\r");
                List<Term> terms = Terms.GetTerms();
                // Stored before the null check, so a null result also reaches GetSchedules, which
                // then returns null without querying.
                _terms = terms;
                Write("Term load complete.\r");
                if (terms != null)
                {
                    int index = 1;
                    foreach (Term term in terms)
                    {
                        WriteDetails(string.Format("Writing Term {0}", term.TermName).PadRight(25), terms.Count, index++);
                        writer.WriteLine(term.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Term extract complete.");
        }

        public static void WriteCourses(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "courses.txt"), false))
            {
                Write("Loading courses...\r");
                List<Course> courses = Courses.GetCourses();
                Write("Course load complete.\r");
                if (courses != null)
                {
                    int index = 1;
                    foreach (Course course in courses)
                    {
                        WriteDetails(string.Format("Writing course {0}", course.CourseID).PadRight(25), courses.Count, index++);
                        writer.WriteLine(course.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Course extract complete.");
        }

        public static void WriteStudents(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "studemo.txt"), false))
            {
                Write("Loading students...\r");
                List<Student> students = Students.GetStudents();
                Write("Student load complete.\r");
                if (students != null)
                {
                    int index = 1;
                    foreach (Student student in students)
                    {
                        // Width 50 here and in the later Write methods leaves room for the longer
                        // 'Writing ...' labels while keeping the counters aligned.
                        WriteDetails(string.Format("Writing student {0}...", student.StudentID).PadRight(50), students.Count, index++);
                        writer.WriteLine(student.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Student extract complete.");
        }

        private static void WriteEnrollment(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "enrollment.txt"), false))
            {
                Write("Loading enrollment...\r");
                List<Enrollment> enrollments = Enrollments.GetEnrollments();
                Write("Enrollment load complete.\r");
                if (enrollments != null)
                {
                    int index = 1;
                    foreach (Enrollment enrollment in enrollments)
                    {
                        // The label uses enrollment.StudentID, so a student with several
                        // enrollment rows shows the same ID on several progress rows.
                        WriteDetails(string.Format("Writing record {0}...", enrollment.StudentID).PadRight(50), enrollments.Count, index++);
                        writer.WriteLine(enrollment.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Enrollment extract complete.");
        }

        private static void WriteUsers(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "users.txt"), false))
            {
                Write("Loading users...\r");
                List<User> users = Users.GetUsers();
                Write("User load complete.\r");
                if (users != null)
                {
                    int index = 1;
                    foreach (User user in users)
                    {
                        WriteDetails(string.Format("Writing record {0}...", user.UserID).PadRight(50), users.Count, index++);
                        writer.WriteLine(user.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Users extract complete.");
        }

        /// <summary>
        /// Depends on WriteTerms having run. With _terms null, GetSchedules returns null and
        /// mastschd.txt is left empty. When settings exclude every term, it returns an empty list
        /// with the same result.
        /// </summary>
        private static void WriteMasterSchedule(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "mastschd.txt"), false))
            {
                Write("Loading master schedule...\r");
                List<Schedule> schedules = Schedules.GetSchedules(_terms);
                Write("Schedule load complete.\r");
                if (schedules != null)
                {
                    int index = 1;
                    foreach (Schedule schedule in schedules)
                    {
                        WriteDetails(string.Format("Writing section {0}...", schedule.SectionID).PadRight(50), schedules.Count, index++);
                        writer.WriteLine(schedule.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Master Schedule extract complete.");
        }

        private static void WriteRoster(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "roster.txt"), false))
            {
                Write("Loading rosters...\r");
                List<Roster> rosters = Rosters.GetRosters();
                Write("Roster load complete.\r");
                if (rosters != null)
                {
                    int index = 1;
                    // Count is read once before the loop. The list isn't changed inside the loop,
                    // so this gives the same value as reading rosters.Count on each pass.
                    int count = rosters.Count;
                    foreach (Roster roster in rosters)
                    {
                        WriteDetails(string.Format("Writing entry {0}...", roster.StudentID).PadRight(50), count, index++);
                        writer.WriteLine(roster.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Roster extract complete.");
        }

        private static void WriteContacts(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "contacts.txt"), false))
            {
                Write("Loading contacts...\r");
                List<Contact> contacts = Contacts.GetContacts();
                Write("Contact load complete.\r");
                if (contacts != null)
                {
                    int index = 1;
                    int count = contacts.Count;
                    foreach (Contact contact in contacts)
                    {
                        WriteDetails(string.Format("Writing entry {0}...", contact.StudentID).PadRight(50), count, index++);
                        writer.WriteLine(contact.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Contact extract complete.");
        }

        private static void WriteTranscripts(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "transcripts.txt"), false))
            {
                Write("Loading transcripts...\r");
                List<Transcript> transcripts = Transcripts.GetTranscripts();
                Write("Transcript load complete.\r");
                if (transcripts != null)
                {
                    int index = 1;
                    int count = transcripts.Count;
                    foreach (Transcript transcript in transcripts)
                    {
                        WriteDetails(string.Format("Writing entry {0} {1}...", transcript.StudentID, transcript.CourseID).PadRight(50), count, index++);
                        writer.WriteLine(transcript.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Transcript extract complete.");
        }

        /// <summary>
        /// Unlike the other Write methods, its exceptions are caught in Main and don't end the run.
        /// Data.Program is spelled out because this class is itself named Program.
        /// </summary>
        private static void WritePrograms(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "programs.txt"), false))
            {
                Write("Loading programs...\r");
                List<Data.Program> programs = Programs.GetPrograms();
                Write("Program load complete.\r");
                if (programs != null)
                {
                    int index = 1;
                    int count = programs.Count;
                    foreach (Data.Program program in programs)
                    {
                        WriteDetails(string.Format("Writing entry {0} {1}...", program.StudentID, program.ProgramId).PadRight(50), count, index++);
                        writer.WriteLine(program.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Programs extract complete.");
        }

        private static void WriteAttendFlags(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "attend_flags.txt"), false))
            {
                Write("Loading Attend Flags...\r");
                List<AttendFlag> flags = AttendFlags.Get();
                Write("Attend Flags load complete.\r");
                if (flags != null)
                {
                    int index = 1;
                    int count = flags.Count;
                    foreach (AttendFlag flag in flags)
                    {
                        WriteDetails(string.Format("Writing entry {0} {1}...", flag.OneCharacterAttendanceCode, flag.ShortDescription).PadRight(50), count, index++);
                        writer.WriteLine(flag.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Attend Flags extract complete.");
        }

        private static void WriteAttendPers(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "attend_pers.txt"), false))
            {
                Write("Loading Attend Pers...\r");
                List<AttendPer> periods = AttendPers.Get();
                Write("Attend Pers load complete.\r");
                if (periods != null)
                {
                    int index = 1;
                    int count = periods.Count;
                    foreach (AttendPer period in periods)
                    {
                        WriteDetails(string.Format("Writing entry {0} {1}...", period.SiteID, period.AttendanceMonthNumber).PadRight(50), count, index++);
                        writer.WriteLine(period.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Attend Pers extract complete.");
        }

        private static void WriteAttend(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "attendance.txt"), false))
            {
                Write("Loading Attendance...\r");
                List<Attendance> records = AttendanceRecords.Get();
                Write("Attendance load complete.\r");
                if (records != null)
                {
                    int index = 1;
                    int count = records.Count;
                    foreach (Attendance record in records)
                    {
                        // AttendanceDate.ToString() uses the current culture's date format, so
                        // only the progress label varies with machine settings. The file line
                        // comes from record.ToString().
                        WriteDetails(string.Format("Writing entry {0} {1}...", record.StudentID, record.AttendanceDate.ToString()).PadRight(50), count, index++);
                        writer.WriteLine(record.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Attendance extract complete.");
        }

        private static void WriteLanguage(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "language.txt"), false))
            {
                Write("Loading Language...\r");
                List<Language> languages = Languages.GetLanguages();
                Write("Language load complete.\r");
                if (languages != null)
                {
                    int index = 1;
                    int count = languages.Count;
                    foreach (Language language in languages)
                    {
                        // The index shows in the label as well as the counter. The label is built
                        // before index++, so it gets the same number WriteDetails receives; the
                        // third row reads '(id) - 3...' and '3 of N'.
                        WriteDetails(string.Format("Writing entry ({0}) - {1}...", language.StudentID, index).PadRight(50), count, index++);
                        writer.WriteLine(language.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Language extract complete.");
        }

        private static void WriteHealthTb(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "health_tb.txt"), false))
            {
                Write("Loading Health TB...\r");
                List<HealthTb> records = HealthTbRecords.Get();
                Write("Health TB load complete.\r");
                if (records != null)
                {
                    int index = 1;
                    int count = records.Count;
                    foreach (HealthTb record in records)
                    {
                        WriteDetails(string.Format("Writing entry {0}...", record.StudentID).PadRight(50), count, index++);
                        writer.WriteLine(record.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Health TB extract complete.");
        }

        private static void WriteHealthVaccinations(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "health_vaccinations.txt"), false))
            {
                Write("Loading Health Vaccinations...\r");
                List<HealthVaccination> records = HealthVaccinations.Get();
                Write("Health Vaccinations load complete.\r");
                if (records != null)
                {
                    int index = 1;
                    int count = records.Count;
                    foreach (HealthVaccination record in records)
                    {
                        WriteDetails(string.Format("Writing entry {0} {1}...", record.StudentID, record.VaccinationDate.ToString()).PadRight(50), count, index++);
                        writer.WriteLine(record.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Health Vaccinations extract complete.");
        }

        private static void WriteImmSummary(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "health_immunization_summary.txt"), false))
            {
                Write("Loading Immunization Summary...\r");
                List<HealthImmunizationSummary> records = HealthImmunizationSummaryRecords.Get();
                Write("Immunization Summary load complete.\r");
                if (records != null)
                {
                    int index = 1;
                    int count = records.Count;
                    foreach (HealthImmunizationSummary record in records)
                    {
                        WriteDetails(string.Format("Writing entry {0}...", record.StudentID).PadRight(50), count, index++);
                        writer.WriteLine(record.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Immunization Summary extract complete.");
        }

        private static void WriteDiscipline(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "discipline.txt"), false))
            {
                Write("Loading Discipline...\r");
                List<Discipline> records = DisciplineRecords.Get();
                Write("Discipline load complete.\r");
                if (records != null)
                {
                    int index = 1;
                    int count = records.Count;
                    foreach (Discipline record in records)
                    {
                        WriteDetails(string.Format("Writing entry {0} {1}...", record.StudentID, record.ShortCode).PadRight(50), count, index++);
                        writer.WriteLine(record.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Discipline extract complete.");
        }

        private static void WriteSpecialEd(string saveLocation)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(saveLocation, "specialed.txt"), false))
            {
                Write("Loading Special Ed...\r");
                List<SpecialEd> records = SpecialEdRecords.Get();
                Write("Special Ed load complete.\r");
                if (records != null)
                {
                    int index = 1;
                    int count = records.Count;
                    foreach (SpecialEd record in records)
                    {
                        WriteDetails(string.Format("Writing entry {0}...", record.StudentID).PadRight(50), count, index++);
                        writer.WriteLine(record.ToString());
                    }
                }
                writer.Close();
            }
            WriteLine("Special Ed extract complete.");
        }

        /// <summary>
        /// Example: itemNumber 3 of 4 gives 0.75, which ##0% formats as '75%', left-padded to '
        /// 75%'; the last item shows '100%'. Every caller passes itemNumber from 1 up to itemCount
        /// from inside a loop over the list, so itemCount is never zero here.
        /// </summary>
        public static void WriteDetails(string msg, int itemCount, int itemNumber)
        {
            // The decimal cast avoids integer division, which would give 0 for every item but the
            // last.
            decimal percent = (decimal)itemNumber / itemCount;
            Write(string.Format("{0} - {1} of {2} - {3}\r", msg, itemNumber, itemCount, string.Format("{0:##0%}", percent).PadLeft(4)));
        }

        /// <summary>
        /// A trailing \r is removed before padding and written back after it. The spaces then blank
        /// any longer leftover text, and the cursor returns to the row's start for the next write.
        /// If the \r stayed in place, it would sit before the padding and the spaces would erase
        /// the message.
        /// </summary>
        public static void Write(string str)
        {
            if (str.EndsWith("\r"))
            {
                str = str.Remove(str.Length - 1);
                Console.Write("{0}\r", str.PadRight(_conWidth));
                return;
            }

            Console.Write("{0}", str.PadRight(_conWidth));
        }

        /// <summary>
        /// Pads before the newline so that a \r-terminated progress row being replaced is blanked.
        /// Main's messages that start with \r jump back to the row start first, and so replace that
        /// row.
        /// </summary>
        public static void WriteLine(string str)
        {
            Console.WriteLine("{0}", str.PadRight(_conWidth));
        }
    }
}
