using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CryptBox;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the form's code as the program joins it, with the settings in a folder of the tests' own
// and a stand-in xdg-open on PATH that writes down what it was asked to open.
static unsafe class TestEnv
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "CryptBoxTests-" + Guid.NewGuid().ToString("N"));
    public static readonly string Opened = Path.Combine(Root, "opened.txt");

    static TestEnv()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Root, "config")).FullName);
        string sBin = Directory.CreateDirectory(Path.Combine(Root, "bin")).FullName;
        Environment.SetEnvironmentVariable("PATH", sBin + ":" + Environment.GetEnvironmentVariable("PATH"));
        File.WriteAllText(Path.Combine(sBin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> '" + Opened + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(sBin, "xdg-open")).WaitForExit();
    }

    public static string NewDir(params string[] asSub)
    {
        string s = Directory.CreateDirectory(Path.Combine(Root, Guid.NewGuid().ToString("N"))).FullName;
        foreach (string sSub in asSub)
            Directory.CreateDirectory(Path.Combine(s, sSub));
        return s;
    }

    public static object Call(object o, string sName, params object[] args)
    {
        return o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .First(m => (m.Name == sName) && (m.GetParameters().Length == args.Length)).Invoke(o, args);
    }

    public static T Get<T>(object o, string sName)
    {
        return (T)o.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    static readonly System.Collections.Generic.Queue<Action<Form>> s_Answers = new System.Collections.Generic.Queue<Action<Form>>();
    static Form s_LastDialog;
    [ThreadStatic]
    static Timer s_Timer;

    // Answers the modal dialogs that this thread opens next, one answer each, in order.
    public static void Answer(params Action<Form>[] answers)
    {
        s_Answers.Clear();
        foreach (Action<Form> a in answers)
            s_Answers.Enqueue(a);
        if (s_Timer != null)
            return;
        s_Timer = new Timer { Interval = 50 };
        s_Timer.Tick += (s, e) =>
        {
            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
            if ((f != null) && (f != s_LastDialog) && (s_Answers.Count > 0))
            {
                s_LastDialog = f;
                s_Answers.Dequeue()(f);
            }
        };
        s_Timer.Start();
    }

    // Lets the window's timers and messages run until the condition holds (or 5 s passed).
    public static bool Pump(Func<bool> until)
    {
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
        while (!until() && (sw.ElapsedMilliseconds < 5000))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
        return until();
    }

    // Fills the dialog's text boxes in order and presses OK.
    public static Action<Form> Enter(params string[] asEntries)
    {
        return f =>
        {
            TextBox[] atb = f.Controls.OfType<TextBox>().ToArray();
            for (int i = 0; i < asEntries.Length; i++)
                atb[i].Text = asEntries[i];
            f.DialogResult = DialogResult.OK;
        };
    }

    // Writes down a message box's caption and text, then presses OK.
    public static Action<Form> Note(System.Collections.Generic.List<string> seen)
    {
        return f =>
        {
            seen.Add(f.Text + ": " + Get<string>(f, "msgbox_text"));
            f.DialogResult = DialogResult.OK;
        };
    }

    public static Action<Form> Press(DialogResult result)
    {
        return f => f.DialogResult = result;
    }

    // A form on its own box, unlocked with the password (a new box when it has no key file).
    public static TfrmCryptBox Open(string sBox, string sPassword = "secret")
    {
        TfrmCryptBox frm = new TfrmCryptBox();
        Module1.SetString(frm.m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, sBox);
        string[] asEntries = File.Exists(Path.Combine(sBox, Module1.KEY_FILE)) ? new[] { sPassword } : new[] { sPassword, sPassword };
        Assert.Null(Module1.DoApplyPassword(frm.m_pLSOwner, 1u, asEntries));
        Assert.True(frm.DoLSUpdate(false));
        return frm;
    }

    // Shows the window and lets its start run as the program's would.
    public static void Show(TfrmCryptBox frm)
    {
        frm.Show();
        Assert.True(Pump(() => !frm.tmrStartUp.Enabled));
    }

    public static string[] Rows(TfrmCryptBox frm)
    {
        return Get<ListView>(frm, "lvCryptBox").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
    }

    public static byte[] Decrypt(TfrmCryptBox frm, string sBoxFile)
    {
        return File.ReadAllBytes(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, sBoxFile));
    }
}
