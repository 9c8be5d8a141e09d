/*
 * Provides a tool window for managing the C# indicator plug-in sources in the configured plugin
 * folder. From this window the user can list the sources, create a new one from an embedded
 * template, open one in its associated program, and exclude or include one by renaming it with a
 * prefix. Execute attaches the menu handlers and fills the source list, and New and
 * Include/Exclude refresh that list after changing files on disk. A build parses each source that
 * is not excluded with RootPlugins to get its class name and indicator id, writes a generated
 * registration file from those, compiles with InnerCompiler, and then runs PluginEmulator.
 * Progress and errors collect in message_ and are shown line by line in the output box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Financial.Reader
{
public class IndicatorBuilder : Form
{
    /// <summary>
    /// Prefix, with its trailing dot, placed before each parsed class name, so "MyRsi" becomes
    /// "GARDETOR.Model.Financial.MyRsi".
    /// </summary>
    private const String _BUILD_NAMESPACE_ = "GARDETOR.Model.Financial.";
    /// <summary>
    /// Leading marker for sources excluded from the build.
    /// </summary>
    private const String _Exclude_Initial_ = "$rem_";
    //
    private IContainer components;
    private Label label1;
    private ToolStripMenuItem BuilderMainMenuItem;
    private ToolStripMenuItem NewMenuItem;
    private ToolStripMenuItem EditMenuItem;
    private ToolStripMenuItem ExcludeMenuItem;
    private ToolStripMenuItem RefreshMenuItem;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem BuildMenuItem;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem CloseMenuItem;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem OpenPluginFolderMenuItem;
    private SplitContainer splitContainer1;
    /// <summary>
    /// Holds bare file names only. Edit and Include/Exclude join the selected name back onto
    /// pluginDirectory_ to get a full path.
    /// </summary>
    private ListBox SourceListBox;
    private TextBox OutputTextBox;
    private Label OutputLabel;
    //
    //
    private String pluginDirectory_ = new LocalConfig().folder.PluginFolder;
    /// <summary>
    /// Output log for the current build. verbose_() replaces it with a new empty list, and
    /// verbose_(message) appends to it and redraws the whole text box.
    /// </summary>
    private MsgList message_ = new MsgList();
    //
    public IndicatorBuilder()
    {
        InitializeComponent();
    }
    //
    public void Execute()
    {
        // Handlers are attached here and removed on FormClosing. Calling Execute twice on one
        // instance would attach them twice.
        initEvent_(true);
        this.FormClosing += IndicatorBuilder_FormClosing;
        //
        refresh_();
        // Show is modeless, so Execute returns at once while the window stays open.
        this.Show();
    }
    //
    void IndicatorBuilder_FormClosing(object sender, FormClosingEventArgs e)
    {
        initEvent_(false);
    }
    //
    private void initEvent_(Boolean isAdd)
    {
        if (isAdd)
        {
            this.NewMenuItem.Click += this.NewMenuItem_Click;
            this.EditMenuItem.Click += this.EditMenuItem_Click;
            this.ExcludeMenuItem.Click += this.ExcludeMenuItem_Click;
            this.RefreshMenuItem.Click += this.RefreshMenuItem_Click;
            this.BuildMenuItem.Click += this.BuildMenuItem_Click;
            this.OpenPluginFolderMenuItem.Click += this.OpenPluginFolderMenuItem_Click;
            this.CloseMenuItem.Click += this.CloseMenuItem_Click;
        }
        else
        {
            this.NewMenuItem.Click -= this.NewMenuItem_Click;
            this.EditMenuItem.Click -= this.EditMenuItem_Click;
            this.ExcludeMenuItem.Click -= this.ExcludeMenuItem_Click;
            this.RefreshMenuItem.Click -= this.RefreshMenuItem_Click;
            this.BuildMenuItem.Click -= this.BuildMenuItem_Click;
            this.OpenPluginFolderMenuItem.Click -= this.OpenPluginFolderMenuItem_Click;
            this.CloseMenuItem.Click -= this.CloseMenuItem_Click;
        }
    }
    //
    private void NewMenuItem_Click(object sender, EventArgs e)
    {
        // If the dialog is cancelled, nothing is written and the list is not refreshed.
        IndicatorBuilderInfo info = default(IndicatorBuilderInfo);
        //
        using (IndicatorBuilderNew newFileDialog = new IndicatorBuilderNew())
        {
            try
            {
                if (newFileDialog.Execute(out info))
                {
                    String contents = ModelResource.Get("GARDETOR.Plugin.IndicatorTemplate.cs");
                    contents = contents.Replace("_classname_", info.ClassName);
                    contents = contents.Replace("_indicatorname_", info.IndicatorName);
                    contents = contents.Replace("_indicatordesc_", info.Description);
                    //
                    Int32 id = 256 + Directory.GetFiles(this.pluginDirectory_, "*.cs").Length + 1;
                    // Every .cs file is parsed, including ones with the exclusion prefix, so ids
                    // used by excluded sources are also skipped. Files that cannot be parsed are
                    // ignored silently here.
                    RootPlugins existing = new RootPlugins();
                    foreach (String file in Directory.GetFiles(this.pluginDirectory_, "*.cs"))
                    {
                        try
                        {
                            existing.AddClassName(file, _BUILD_NAMESPACE_);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // The existing maximum wins when it is higher. For example, if the ids in use
                    // are 257 and 300, the result is max(260, 301) = 301.
                    id = Math.Max(id, existing.MaxIndicatorId + 1);
                    // Template placeholders are replaced in order: the id first, then the range
                    // and the three parameters.
                    contents = contents.Replace("999", id.ToString());
                    //
                    contents = contents.Replace("990", info.ParamRange.ToString());
                    contents = contents.Replace("991", info.Param1.ToString());
                    contents = contents.Replace("992", info.Param2.ToString());
                    contents = contents.Replace("993", info.Param3.ToString());
                    //
                    String filename = StringEx.Add(this.pluginDirectory_, Path.DirectorySeparatorChar, info.FileName);
                    //
                    FileEx.Write(filename, contents);
                    //
                    this.refresh_();
                }
            }
            catch (Exception error)
            {
                // Any failure while reading the template, scanning the folder or writing the file
                // ends up here. The new file is then not created, or is left as far as it got.
                MessageBox.Show(StringEx.Add("Error generating new file: ", info.FileName, "\nState: ", error.Message), LocalConfig.ProductName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
    //
    private void EditMenuItem_Click(object sender, EventArgs e)
    {
        // Needs a selected entry; -1 means nothing is selected.
        Int32 cur = this.SourceListBox.SelectedIndex;
        if (cur < 0)
        {
            MessageBox.Show("Nothing to edit, no source file selected.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        //
        String filename = this.SourceListBox.Items[cur].ToString();
        //
        try
        {
            Process notepad = new Process();
            notepad.EnableRaisingEvents = false;
            // Starting the bare file path lets the shell open it with whatever program is
            // associated with .cs.
            notepad.StartInfo.FileName = StringEx.Add(this.pluginDirectory_, Path.DirectorySeparatorChar, filename);
            notepad.Start();
        }
        catch (Exception error)
        {
            MessageBox.Show(StringEx.Add("Unexpected edit error: ", error.Message), LocalConfig.ProductName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    //
    private void ExcludeMenuItem_Click(object sender, EventArgs e)
    {
        Int32 cur = this.SourceListBox.SelectedIndex;
        if (cur < 0)
        {
            MessageBox.Show("Nothing to include/exclude, no source file selected.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        //
        String filename = this.SourceListBox.Items[cur].ToString();
        // Full path of the selected source, built the same way as in EditMenuItem_Click.
        String existafilename = StringEx.Add(this.pluginDirectory_, Path.DirectorySeparatorChar, filename);
        //
        try
        {
            // The include/exclude toggle renames by copying and then deleting, overwriting any
            // file with the target name. For example, "Rsi.cs" becomes "$rem_Rsi.cs", and
            // "$rem_Rsi.cs" goes back to "Rsi.cs".
            if (filename.StartsWith(_Exclude_Initial_))
            {
                // Files are moved only when FileEx.isExclusive returns true; otherwise the user is
                // asked to close the file.
                if (FileEx.isExclusive(existafilename))
                {
                    // 5 is the length of _Exclude_Initial_, so the two must change together.
                    String newafilename = StringEx.Add(this.pluginDirectory_, Path.DirectorySeparatorChar, filename.Substring(5));
                    //
                    File.Copy(existafilename, newafilename, true);
                    File.Delete(existafilename);
                    //
                    this.verboseDialog_(StringEx.Add("File ", filename, " included for compilation."));
                }
                else
                    this.verboseDialog_(StringEx.Add("Please close file [", filename, "] before include/exclude selected file"));
            }
            else
            {
                if (FileEx.isExclusive(existafilename))
                {
                    String newafilename = StringEx.Add(this.pluginDirectory_, Path.DirectorySeparatorChar, _Exclude_Initial_, filename);
                    //
                    File.Copy(existafilename, newafilename, true);
                    File.Delete(existafilename);
                    //
                    this.verboseDialog_(StringEx.Add("File ", filename, " excluded for compilation."));
                }
                else
                    this.verboseDialog_(StringEx.Add("Please close file [", filename, "] before include/exclude selected file"));
            }
        }
        finally
        {
            // The list is refreshed even if the copy or delete throws, so it matches what is on
            // disk. The exception still propagates.
            this.refresh_();
        }
    }
    //
    private void verboseDialog_(String Message)
    {
        // Shows an informational message box titled with the product name. Used for the outcome of
        // include/exclude.
        MessageBox.Show(Message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
    //
    private void RefreshMenuItem_Click(object sender, EventArgs e)
    {
        this.refresh_();
    }
    //
    private void BuildMenuItem_Click(object sender, EventArgs e)
    {
        // Path of the DLL to produce. It is read from configuration on each build.
        String pluginDLL = new LocalConfig().folder.PluginIndicator;
        String[] files = Directory.GetFiles(this.pluginDirectory_, "*.cs");
        //
        this.verbose_();
        try
        {
            Boolean isError;
            // If build_ sets isError, it has already logged the reason. Only a clean compile with
            // no errors reaches emulation.
            CompilerErrorCollection results = this.build_(files, this.pluginDirectory_, pluginDLL, out isError);
            //
            if (!isError)
            {
                // Emulation runs only when build_ reported no error and the compiler returned no
                // errors.
                if (results == null || results.Count == 0)
                {
                    this.verbose_("build successful");
                    this.verbose_(String.Empty);
                    //
                    PluginEmulator emulator = new PluginEmulator();
                    // Status lines from the emulator are forwarded into the output log while
                    // Emulate runs.
                    emulator.Emulating += this.emulator_Emulating;
                    //
                    try
                    {
                        Boolean isOk = emulator.Emulate();
                        this.verbose_(String.Empty);
                        if (isOk)
                            this.verbose_("Plugin compilation/emulation OK and ready for use.");
                        else
                        {
                            // A plugin that fails emulation is deleted so that a broken DLL is not
                            // left in place.
                            File.Delete(pluginDLL);
                            this.verbose_("Plugin compilation/emulation FAIL. Plugin deleted.");
                        }
                        //
                    }
                    finally
                    {
                        // The handler is removed in finally so that handlers do not pile up on
                        // repeated builds.
                        emulator.Emulating -= this.emulator_Emulating;
                    }
                    //
                    return;
                }
            }
            //
            this.verbose_(String.Empty);
            //
            if (results != null && results.Count > 0)
            {
                // One line per compiler error, in the form "..file: <path> [<number>] <text>".
                this.verbose_("\nbuild failed");
                for (Int32 i = 0; i < results.Count; i++)
                    this.verbose_(StringEx.Add("..file: ", results[i].FileName, " [", results[i].ErrorNumber, "] ", results[i].ErrorText));
            }
        }
        finally
        {
            // Scrolls the output to its end on every exit path of the build.
            this.OutputTextBox.SelectionStart = this.OutputTextBox.Text.Length;
            this.OutputTextBox.ScrollToCaret();
        }
    }
    //
    private void emulator_Emulating(String Status)
    {
        // Forwards each emulator status string to the output log unchanged.
        this.verbose_(Status);
    }
    //
    private Boolean isDeletable(String Filename)
    {
        // Checks whether the DLL can be replaced by trying to delete it. On success the old DLL is
        // gone before compiling starts, so a build that fails later leaves no DLL. An
        // access-denied failure returns false silently. Any other failure is logged and also
        // returns false.
        Boolean result = true;
        //
        try
        {
            File.Delete(Filename);
        }
        catch (UnauthorizedAccessException)
        {
            result = false;
        }
        catch (Exception error)
        {
            this.verbose_("Plugin deletion error: " + error.Message);
            result = false;
        }
        //
        return result;
    }
    //
    private sealed class RootPlugins
    {
        /// <summary>
        /// One parsed source: its fully qualified class name and its indicator id, which is -1 when
        /// the id could not be read as a number.
        /// </summary>
        private sealed class RootClassInfo
        {
            public Int32 IndicatorId = -1;
            public String ClassName = String.Empty;
            //
            public RootClassInfo(Int32 indicatorid, String classname)
            {
                this.IndicatorId = indicatorid;
                this.ClassName = classname;
            }
        }
        //
        public void AddClassName(String file, String buildnamespace)
        {
            // Parses a source file with plain text searches rather than a C# parser. Each failure
            // throws with a message that build_ logs.
            String contents = FileEx.Read(file);
            //
            Int32 startneedle = contents.IndexOf("class ");
            // Takes the first occurrence of "class " anywhere in the text, which could also be
            // inside a comment or string.
            if (startneedle < 0)
                throw new Exception("[error in code] can not detect 'class ' structure");
            //
            startneedle += 6;
            //
            Int32 endneedle = -1;
            // The ':' after the class name must appear within 101 characters of "class ". If the
            // file ends sooner, Substring throws, and build_ reports this as a build failure.
            for (Int32 i = 0; i <= 100; i++)
                if (contents.Substring(startneedle + i, 1) == ":")
                {
                    // endneedle is the length of the name segment. For "class MyRsi : Base", it is
                    // 6, and after Trim the name is "MyRsi".
                    endneedle = i;
                    break;
                }
            //
            if (endneedle == -1)
                throw new Exception("[error in code] can not detect class ends with ':' in structure");
            //
            String className = buildnamespace + contents.Substring(startneedle, endneedle).Trim();
            //
            contents = contents.Replace("\n", String.Empty);
            // Newlines are dropped and each double space becomes one. A single pass only halves
            // longer runs, so four spaces become two.
            contents = contents.Replace("  ", " ");
            //
            startneedle = contents.IndexOf("int IndicatorId");
            // Searches the flattened text for the first "int IndicatorId". The number 15 added
            // below is the length of that phrase.
            if (startneedle < 0)
                throw new Exception("[error in code] can not detect 'int IndicatorId' property");
            //
            startneedle += 15;
            //
            endneedle = -1;
            // The ';' must fall within 31 characters after "int IndicatorId". For "int IndicatorId
            // { get { return 260;" the slice is " { get { return 260", and removing "get",
            // "return" and "{" leaves "260".
            for (Int32 i = 0; i <= 30; i++)
                if (contents.Substring(startneedle + i, 1) == ";")
                {
                    endneedle = i;
                    break;
                }
            //
            if (endneedle == -1)
                throw new Exception("[error in code] can not detect ';' in IndicatorId property");
            //
            contents = contents.Substring(startneedle, endneedle).ToLower().Trim();
            contents = contents.Replace("get", String.Empty);
            contents = contents.Replace("return", String.Empty);
            contents = contents.Replace("{", String.Empty).Trim();
            // A non-numeric id becomes -1. ToListString then leaves the class out of the generated
            // list, but it is still compiled.
            Int32 indicatorid = (StringEx.IsNumber(contents)) ? Int32.Parse(contents) : -1;
            // Entries are appended without any duplicate check, so two files that share an id both
            // stay in the list.
            RootClassInfo info = new RootClassInfo(indicatorid, className);
            //
            this.classes.Add(info);
        }
        //
        public Int32 Count
        {
            // Number of sources parsed, including those whose id is -1.
            get { return this.classes.Count; }
        }
        //
        public Int32 MaxIndicatorId
        {
            get
            {
                // Returns -1 when the list is empty or every id is -1, so the caller's "+ 1" then
                // gives 0.
                Int32 result = -1;
                foreach (RootClassInfo item in this.classes)
                    if (item.IndicatorId > result)
                        result = item.IndicatorId;
                return result;
            }
        }
        //
        public String ToListString()
        {
            // Builds the registration lines that replace the template placeholder. Only ids of 256
            // or more are listed. For id 260 and class "GARDETOR.Model.Financial.MyRsi", the line
            // is: result.Add(260, "GARDETOR.Model.Financial.MyRsi");
            String result = String.Empty;
            foreach (RootClassInfo item in this.classes)
                if (item.IndicatorId >= 256)
                    result = StringEx.Add(result, "\nresult.Add(", item.IndicatorId, ", \"", item.ClassName, "\");");
            return result;
        }
        //
        private List<RootClassInfo> classes = new List<RootClassInfo>();
    }
    //
    private CompilerErrorCollection build_(String[] files,
                                            String plugindirectory,
                                            String plugindll,
                                            out Boolean isError)
    {
        // Name of the generated registration source. Any path containing it is skipped during
        // parsing, and it is written into the plugin folder only for the duration of the compile.
        String references = "GARDETOR.Plugin.Classes.cs";
        isError = false;
        RootPlugins rootClassNameCollection = new RootPlugins();
        //
        foreach (String file in files)
        {
            // Files that carry the exclusion marker are logged and skipped before parsing.
            if (StringEx.In(file, _Exclude_Initial_))
            {
                this.verbose_(StringEx.Add("file excluded: ", file));
                continue;
            }
            //
            if (StringEx.In(file, references))
                continue;
            //
            try
            {
                // Each remaining file must yield a class name and an id slice, or the build stops
                // here.
                rootClassNameCollection.AddClassName(file, _BUILD_NAMESPACE_);
            }
            catch (Exception error)
            {
                this.verbose_(StringEx.Add("build failed: ", error.Message));
                isError = true;
                // Stops at the first file that cannot be parsed. isError with an empty collection
                // tells the caller that the reason is already logged.
                break;
            }
        }
        //
        if (isError)
            return new CompilerErrorCollection();
        //
        if (rootClassNameCollection.Count == 0)
        {
            // No parsable sources: nothing to register, so the build stops before the existing DLL
            // is touched.
            isError = true;
            this.verbose_("No source files available for build");
            return new CompilerErrorCollection();
        }
        //
        if (!isDeletable(plugindll))
        {
            // Failing this check leaves the existing DLL in place and stops before compiling.
            isError = true;
            this.verbose_("error: cannot build plugin. Please close all windows and build again.");
            return new CompilerErrorCollection();
        }
        //
        String plugin_class = Path.DirectorySeparatorChar + references;
        String classesindll = StringEx.Add(plugindirectory, plugin_class);
        //
        this.verbose_(StringEx.Add(files.Length, " file(s) found, building..."));
        // The count printed above is files.Length, which includes excluded files. If this resource
        // comes back empty, no registration file is added to the compile list.
        String contents = ModelResource.Get(references);
        //
        if (!String.IsNullOrEmpty(contents))
        {
            // The generated registration file goes into the plugin folder and is appended to the
            // compile list. The finally below removes it, so it never shows in the source list or
            // becomes input to the next build.
            FileEx.Write(classesindll, contents.Replace("//_plugin_classes_", rootClassNameCollection.ToListString()));
            //
            files = (String[])ArrayUtil.Resize(files, files.Length + 1);
            // The registration file is compiled along with the sources, from the last slot of the
            // resized array.
            files[files.Length - 1] = classesindll;
        }
        //
        CompilerErrorCollection errors = new CompilerErrorCollection();
        //
        try
        {
            InnerCompiler compiler = new InnerCompiler();
            //
            String[] referencias = ModelResource.Get("CompileReferences.txt").Split(',');
            List<String> lista = new List<string>();
            foreach (String ss in referencias)
                lista.Add(ss);
            //
            compiler.Build(files, lista, plugindll);
            // Compiler diagnostics are returned to the caller, which treats any entry as a failed
            // build.
            errors = compiler.CompilerErrors;
        }
        catch (Exception error)
        {
            // On a compiler exception, errors stays an empty collection and isError is set. The
            // caller then prints neither success nor a compiler error list.
            isError = true;
            this.verbose_("build error: class/types coded are unresolvable, please consider using original template again.\n" +
                            "state: " + error.Message);
        }
        finally
        {
            // Runs on success and on failure, and only when the registration file was written.
            if (File.Exists(classesindll))
                File.Delete(classesindll);
        }
        //
        return errors;
    }
    //
    private class MsgList
    {
        //
        public void Add(String message)
        {
            // Appends in arrival order. ToArray returns the lines in the same order.
            this.list.Add(message);
        }
        //
        public String[] ToArray()
        {
            // Copies the messages into a new array each time it is called, so the caller gets a
            // snapshot.
            String[] result = new String[this.list.Count];
            //
            Int32 i = 0;
            foreach(String value in this.list)
            {
                result[i] = value;
                i++;
            }
            //
            return result;
        }
        //
        private List<String> list = new List<string>();
    }
    //
    private void verbose_()
    {
        // Resets both the log and the visible text, so each build starts with empty output.
        this.message_ = new MsgList();
        this.OutputTextBox.Text = String.Empty;
    }
    //
    private void verbose_(string message)
    {
        // Appends the message and then redisplays the entire log. An empty string adds a blank
        // line.
        this.message_.Add(message);
        // The whole text is rewritten on every message, and Refresh repaints at once because the
        // build runs on the UI thread.
        this.OutputTextBox.Lines = this.message_.ToArray();
        this.OutputTextBox.SelectionStart = this.OutputTextBox.Lines.Length - 1;
        this.OutputTextBox.Refresh();
    }
    //
    private void OpenPluginFolderMenuItem_Click(object sender, EventArgs e)
    {
        // Reads the folder from configuration again rather than from pluginDirectory_. If the
        // folder does not exist, an error box is shown instead.
        String folder = new LocalConfig().folder.PluginFolder;
        if (Directory.Exists(folder))
        {
            CommandProcess command = new CommandProcess();
            //
            command.Start("explorer.exe", "/root," + folder);
        }
        else
            MessageBox.Show("Invalid folder specified: " + folder, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    //
    private void CloseMenuItem_Click(object sender, EventArgs e)
    {
        // Closing raises FormClosing, which detaches the menu handlers.
        this.Close();
    }
    //
    private void refresh_()
    {
        // Reads the folder from configuration on each refresh. Edit and Exclude still build paths
        // from pluginDirectory_, which is read once when the form is created.
        String directory = new LocalConfig().folder.PluginFolder;
        // The plugin folder is created on first use, so the later GetFiles call cannot fail on a
        // missing directory.
        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);
        //
        this.SourceListBox.Items.Clear();
        // Only .cs files are listed, both included and excluded ones, sorted by full path. Since
        // all share one folder, that matches name order.
        String[] files = Directory.GetFiles(directory, "*.cs");
        Array.Sort(files);
        // Layout is suspended while the items are added and resumed in finally, even if adding an
        // item throws.
        this.SourceListBox.SuspendLayout();
        try
        {
            foreach (String filename in files)
                this.SourceListBox.Items.Add(new FileInfo(filename).Name);
        }
        finally
        {
            this.SourceListBox.ResumeLayout();
        }
    }
    //
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container only on an explicit dispose, and then lets Form release
        // the rest.
        if (disposing && (this.components != null))
            this.components.Dispose();
        //
        base.Dispose(disposing);
    }
    //
    private void InitializeComponent()
    {
        this.label1 = new System.Windows.Forms.Label();
        this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        this.BuilderMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.NewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.EditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ExcludeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.RefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
        this.BuildMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.OpenPluginFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
        this.CloseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        this.SourceListBox = new System.Windows.Forms.ListBox();
        this.OutputTextBox = new System.Windows.Forms.TextBox();
        this.OutputLabel = new System.Windows.Forms.Label();
        this.menuStrip1.SuspendLayout();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Dock = System.Windows.Forms.DockStyle.Top;
        this.label1.Location = new System.Drawing.Point(0, 24);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(73, 13);
        this.label1.TabIndex = 3;
        this.label1.Text = "                      ";
        // 
        // menuStrip1
        // 
        this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BuilderMainMenuItem});
        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        this.menuStrip1.Name = "menuStrip1";
        this.menuStrip1.Size = new System.Drawing.Size(542, 24);
        this.menuStrip1.TabIndex = 5;
        this.menuStrip1.Text = "menuStrip1";
        // 
        // BuilderMainMenuItem
        // 
        this.BuilderMainMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewMenuItem,
            this.EditMenuItem,
            this.ExcludeMenuItem,
            this.RefreshMenuItem,
            this.toolStripMenuItem2,
            this.BuildMenuItem,
            this.OpenPluginFolderMenuItem,
            this.toolStripMenuItem1,
            this.CloseMenuItem});
        this.BuilderMainMenuItem.Name = "BuilderMainMenuItem";
        this.BuilderMainMenuItem.Size = new System.Drawing.Size(51, 20);
        this.BuilderMainMenuItem.Text = "Builder";
        // 
        // NewMenuItem
        // 
        this.NewMenuItem.Name = "NewMenuItem";
        this.NewMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
        this.NewMenuItem.Size = new System.Drawing.Size(192, 22);
        this.NewMenuItem.Text = "New";
        this.NewMenuItem.ToolTipText = "New template file";
        // 
        // EditMenuItem
        // 
        this.EditMenuItem.Name = "EditMenuItem";
        this.EditMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
        this.EditMenuItem.Size = new System.Drawing.Size(192, 22);
        this.EditMenuItem.Text = "Open";
        // 
        // ExcludeMenuItem
        // 
        this.ExcludeMenuItem.Name = "ExcludeMenuItem";
        this.ExcludeMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
        this.ExcludeMenuItem.Size = new System.Drawing.Size(192, 22);
        this.ExcludeMenuItem.Text = "Include / Exclude";
        this.ExcludeMenuItem.ToolTipText = "Include / Exclude file for compilation";
        // 
        // RefreshMenuItem
        // 
        this.RefreshMenuItem.Name = "RefreshMenuItem";
        this.RefreshMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
        this.RefreshMenuItem.Size = new System.Drawing.Size(192, 22);
        this.RefreshMenuItem.Text = "Refresh";
        // 
        // toolStripMenuItem2
        // 
        this.toolStripMenuItem2.Name = "toolStripMenuItem2";
        this.toolStripMenuItem2.Size = new System.Drawing.Size(189, 6);
        // 
        // BuildMenuItem
        // 
        this.BuildMenuItem.Name = "BuildMenuItem";
        this.BuildMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
        this.BuildMenuItem.Size = new System.Drawing.Size(192, 22);
        this.BuildMenuItem.Text = "Build";
        // 
        // OpenPluginFolderMenuItem
        // 
        this.OpenPluginFolderMenuItem.Name = "OpenPluginFolderMenuItem";
        this.OpenPluginFolderMenuItem.Size = new System.Drawing.Size(192, 22);
        this.OpenPluginFolderMenuItem.Text = "Open plug-in folder...";
        // 
        // toolStripMenuItem1
        // 
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(189, 6);
        // 
        // CloseMenuItem
        // 
        this.CloseMenuItem.Name = "CloseMenuItem";
        this.CloseMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
        this.CloseMenuItem.Size = new System.Drawing.Size(192, 22);
        this.CloseMenuItem.Text = "Close";
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer1.Location = new System.Drawing.Point(0, 37);
        this.splitContainer1.Name = "splitContainer1";
        this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.SourceListBox);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.Controls.Add(this.OutputTextBox);
        this.splitContainer1.Panel2.Controls.Add(this.OutputLabel);
        this.splitContainer1.Panel2MinSize = 150;
        this.splitContainer1.Size = new System.Drawing.Size(542, 389);
        this.splitContainer1.SplitterDistance = 206;
        this.splitContainer1.TabIndex = 7;
        // 
        // SourceListBox
        // 
        this.SourceListBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.SourceListBox.FormattingEnabled = true;
        this.SourceListBox.Location = new System.Drawing.Point(0, 0);
        this.SourceListBox.Name = "SourceListBox";
        this.SourceListBox.Size = new System.Drawing.Size(542, 199);
        this.SourceListBox.TabIndex = 7;
        //
        // OutputTextBox
        // 
        this.OutputTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.OutputTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.OutputTextBox.Location = new System.Drawing.Point(0, 13);
        this.OutputTextBox.Multiline = true;
        this.OutputTextBox.Name = "OutputTextBox";
        this.OutputTextBox.ReadOnly = true;
        this.OutputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.OutputTextBox.Size = new System.Drawing.Size(542, 166);
        this.OutputTextBox.TabIndex = 1;
        // 
        // OutputLabel
        // 
        this.OutputLabel.Dock = System.Windows.Forms.DockStyle.Top;
        this.OutputLabel.Location = new System.Drawing.Point(0, 0);
        this.OutputLabel.Name = "OutputLabel";
        this.OutputLabel.Size = new System.Drawing.Size(542, 13);
        this.OutputLabel.TabIndex = 0;
        this.OutputLabel.Text = "Output window:-";
        // 
        // IndicatorBuilder
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(542, 426);
        this.Controls.Add(this.splitContainer1);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.menuStrip1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        this.KeyPreview = true;
        this.MainMenuStrip = this.menuStrip1;
        this.MaximumSize = new System.Drawing.Size(550, 650);
        this.MinimumSize = new System.Drawing.Size(550, 450);
        this.Name = "IndicatorBuilder";
        this.ShowIcon = false;
        this.Text = "Build indicator...";
        this.menuStrip1.ResumeLayout(false);
        this.menuStrip1.PerformLayout();
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        this.splitContainer1.Panel2.PerformLayout();
        this.splitContainer1.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
}
