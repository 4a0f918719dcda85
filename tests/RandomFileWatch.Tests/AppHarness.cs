using System.Reflection;
using System.Runtime.ExceptionServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RandomFileWatch.Tests;

/// <summary>
/// Runs MainForm as Program does, on a UI thread of its own, with LocalApplicationData and a media
/// folder in a temporary folder. Private members are reached by name.
/// </summary>
public sealed class AppHarness : IDisposable
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public AppHarness()
    {
        Root = Path.Combine(Path.GetTempPath(), "rfw-" + Guid.NewGuid().ToString("N"));
        Media = Directory.CreateDirectory(Path.Combine(Root, "media")).FullName;
        Directory.CreateDirectory(Path.Combine(Root, "appdata"));
        // Mono's LocalApplicationData; Windows reads LOCALAPPDATA.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "appdata"));
        Environment.SetEnvironmentVariable("LOCALAPPDATA", Path.Combine(Root, "appdata"));
    }

    public string Root { get; }

    public string Media { get; }

    public MainForm Form { get; private set; } = null!;

    /// <summary>Runs body on a new STA thread with the WinForms synchronization context.</summary>
    public static void RunOnUiThread(Action body)
    {
        Exception? error = null;
        var thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                body();
            }
            catch (Exception e)
            {
                error = e;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
        {
            ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    public static void Run(Action<AppHarness> test)
    {
        using var app = new AppHarness();
        RunOnUiThread(() =>
        {
            try
            {
                test(app);
            }
            finally
            {
                app.CloseForms();
            }
        });
    }

    public MainForm Start()
    {
        Form = new MainForm();
        Form.Show();
        Pump(200);
        return Form;
    }

    public string AddImage(string name, int width = 64, int height = 48, Color? color = null)
    {
        string path = Path.Combine(Media, name);
        using (var bitmap = new Bitmap(width, height))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(color ?? Color.Red);
            bitmap.Save(path, Path.GetExtension(name).ToLowerInvariant() switch
            {
                ".png" => System.Drawing.Imaging.ImageFormat.Png,
                ".gif" => System.Drawing.Imaging.ImageFormat.Gif,
                ".bmp" => System.Drawing.Imaging.ImageFormat.Bmp,
                _ => System.Drawing.Imaging.ImageFormat.Jpeg
            });
        }

        return path;
    }

    public T Get<T>(string name) => (T)Find(Form.GetType(), name).GetValue(Form)!;

    public static T Get<T>(object target, string name) => (T)Find(target.GetType(), name).GetValue(target)!;

    public void Set(string name, object? value) => Find(Form.GetType(), name).SetValue(Form, value);

    public Label Label(string name) => Get<Label>(name);

    public List<string> FileList => Get<List<string>>("_fileList");

    public int FilePlace => Get<int>("_filePlace");

    public static object? Call(object target, string method, params object?[] args)
    {
        MethodInfo info = target.GetType().GetMethods(Members).First(m => m.Name == method && m.GetParameters().Length == args.Length);
        return info.Invoke(target, args);
    }

    public object? Call(string method, params object?[] args) => Call(Form, method, args);

    /// <summary>Awaits a private Task-returning method while the UI thread keeps pumping.</summary>
    public void Await(string method, params object?[] args)
    {
        var task = (Task)Call(method, args)!;
        PumpUntil(() => task.IsCompleted);
        task.GetAwaiter().GetResult();
    }

    public void Click(string button)
    {
        Get<Button>(button).PerformClick();
        Pump(100);
    }

    /// <summary>A key press as the form sees it through KeyPreview.</summary>
    public void Press(Keys keys)
    {
        Call(Form, "OnKeyDown", new KeyEventArgs(keys));
        Pump(100);
    }

    /// <summary>Chooses the folder in the folder tree, expanding the nodes down to it.</summary>
    public void ChooseFolder(string folder)
    {
        var tree = Get<TreeView>("FolderTreeView");
        TreeNode node = tree.Nodes.Cast<TreeNode>()
            .Where(n => n.Tag is string root && folder.StartsWith(root, StringComparison.Ordinal))
            .OrderByDescending(n => ((string)n.Tag).Length)
            .First();
        foreach (string part in folder.Substring(((string)node.Tag).Length).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
        {
            node.Expand();
            node = node.Nodes.Cast<TreeNode>().First(child => child.Text == part);
        }

        tree.SelectedNode = node;
        PumpUntil(() => Get<string>("_currentFolder") == folder);
        Pump(200);
    }

    /// <summary>Picks through the Random button in the folder named in the folder box.</summary>
    public void PickInFolder(string folder)
    {
        Get<TextBox>("TextBoxFolder").Text = folder;
        int before = FileList.Count;
        Click("RandomButton");
        PumpUntil(() => FileList.Count > before);
    }

    /// <summary>
    /// Answers every BetterMessageBoxDialog that opens with the button of that result, and keeps
    /// the texts shown.
    /// </summary>
    public List<string> Answer(DialogResult result)
    {
        var shown = new List<string>();
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (_, _) =>
        {
            foreach (BetterMessageBoxDialog dialog in Application.OpenForms.OfType<BetterMessageBoxDialog>().ToList())
            {
                if (!dialog.Visible)
                {
                    continue;
                }

                shown.Add(Get<Label>(dialog, "lblMessages").Text);
                Get<FlowLayoutPanel>(dialog, "flwpnlButtons").Controls.OfType<Button>().First(b => b.DialogResult == result && b.Visible).PerformClick();
            }
        };
        timer.Start();
        Form.Disposed += (_, _) => timer.Dispose();
        return shown;
    }

    public static void Pump(int milliseconds)
    {
        var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
        while (DateTime.UtcNow < until)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
    }

    public static void PumpUntil(Func<bool> condition, int timeoutMilliseconds = 10000)
    {
        var until = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
        while (!condition())
        {
            if (DateTime.UtcNow > until)
            {
                throw new TimeoutException("The condition was not met in time.");
            }

            Application.DoEvents();
            Thread.Sleep(5);
        }
    }

    private void CloseForms()
    {
        if (Form != null && !Form.IsDisposed)
        {
            // The close prompts are their own tests; here the window just goes.
            Set("_skipNextCloseSavePrompt", true);
            Form.Dispose();
        }

        foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
        {
            open.Dispose();
        }

        Pump(50);
    }

    public void Dispose()
    {
        try
        {
            Directory.Delete(Root, true);
        }
        catch (IOException)
        {
        }
    }

    private static FieldInfo Find(Type type, string name)
    {
        for (Type? t = type; t != null; t = t.BaseType)
        {
            FieldInfo? field = t.GetField(name, Members);
            if (field != null)
            {
                return field;
            }
        }

        throw new MissingFieldException(type.Name, name);
    }
}
