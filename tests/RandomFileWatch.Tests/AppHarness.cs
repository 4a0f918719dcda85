using System.Reflection;
using System.Runtime.ExceptionServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RandomFileWatch.Tests;

/// <summary>
/// Runs MainForm as Program does, on the UI thread all tests share, with LocalApplicationData and a media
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

    private System.Windows.Forms.Timer? _answerTimer;
    private DialogResult? _answer;
    private List<string> _shown = new List<string>();

    private static readonly System.Collections.Concurrent.BlockingCollection<Action> UiWork = new System.Collections.Concurrent.BlockingCollection<Action>();
    private static PendingContext? _context;

    /// <summary>
    /// Runs body on the one STA thread that all tests share, with the WinForms synchronization
    /// context, counting the async void handlers still running.
    /// </summary>
    public static void RunOnUiThread(Action body)
    {
        if (_context == null)
        {
            var thread = new Thread(() =>
            {
                _context = new PendingContext(new WindowsFormsSynchronizationContext());
                SynchronizationContext.SetSynchronizationContext(_context);
                foreach (Action work in UiWork.GetConsumingEnumerable())
                {
                    work();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        Exception? error = null;
        using var done = new ManualResetEventSlim();
        UiWork.Add(() =>
        {
            try
            {
                body();
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                done.Set();
            }
        });
        done.Wait();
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
            // An exception that escapes an event handler fails the test instead of opening
            // Mono's error dialog.
            var escaped = new List<Exception>();
            ThreadExceptionEventHandler record = (_, e) => escaped.Add(e.Exception);
            Application.ThreadException += record;
            try
            {
                test(app);
                Assert.Empty(escaped);
                Assert.Empty(app.Unexpected);
            }
            finally
            {
                app.CloseForms();
                Application.ThreadException -= record;
            }
        });
    }

    public MainForm Start()
    {
        Form = new MainForm();
        UseCyclingRandom();
        Answer(_answer);
        Form.Show();
        Pump(100);
        return Form;
    }

    public string AddImage(string name, int width = 64, int height = 48)
    {
        string path = Path.Combine(Media, name);
        using (var bitmap = new Bitmap(width, height))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(Color.Red);
            bitmap.Save(path, Path.GetExtension(name).ToLowerInvariant() switch
            {
                ".png" => System.Drawing.Imaging.ImageFormat.Png,
                ".gif" => System.Drawing.Imaging.ImageFormat.Gif,
                _ => System.Drawing.Imaging.ImageFormat.Jpeg
            });
        }

        return path;
    }

    /// <summary>A raw YUV4MPEG2 stream at one frame a second, which LibVLC plays whatever the name.</summary>
    public string AddVideo(string name, int seconds)
    {
        string path = Path.Combine(Media, name);
        using (var stream = File.Create(path))
        {
            byte[] header = System.Text.Encoding.ASCII.GetBytes("YUV4MPEG2 W32 H32 F1:1 Ip A1:1 C420jpeg\n");
            stream.Write(header, 0, header.Length);
            for (int i = 0; i < seconds; i++)
            {
                byte[] frame = System.Text.Encoding.ASCII.GetBytes("FRAME\n").Concat(Enumerable.Repeat((byte)(i * 4), 32 * 32)).Concat(Enumerable.Repeat((byte)128, 32 * 16)).ToArray();
                stream.Write(frame, 0, frame.Length);
            }
        }

        return path;
    }

    /// <summary>A 1x1 animated GIF with one frame per delay, in hundredths of a second.</summary>
    public string AddGif(string name, params int[] delays)
    {
        var bytes = new List<byte>(System.Text.Encoding.ASCII.GetBytes("GIF89a"));
        bytes.AddRange(new byte[] { 1, 0, 1, 0, 0x80, 0, 0, 0, 0, 0, 255, 255, 255, 0x21, 0xFF, 0x0B });
        bytes.AddRange(System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0"));
        bytes.AddRange(new byte[] { 3, 1, 0, 0, 0 });
        foreach (int delay in delays)
        {
            bytes.AddRange(new byte[] { 0x21, 0xF9, 4, 0, (byte)delay, (byte)(delay >> 8), 0, 0 });
            bytes.AddRange(new byte[] { 0x2C, 0, 0, 0, 0, 1, 0, 1, 0, 0, 2, 2, 0x44, 1, 0 });
        }

        bytes.Add(0x3B);
        string path = Path.Combine(Media, name);
        File.WriteAllBytes(path, bytes.ToArray());
        return path;
    }

    /// <summary>Closes the window without its prompts and starts the program again.</summary>
    public MainForm Restart()
    {
        Set("_skipNextCloseSavePrompt", true);
        Form.Dispose();
        Pump(100);
        return Start();
    }

    /// <summary>
    /// Waits for a modal form of type T that the action opens, hands it to inspect, then closes it.
    /// </summary>
    public static void WithModal<T>(Action open, Action<T> inspect)
        where T : Form
    {
        bool seen = false;
        Exception? failure = null;
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (_, _) =>
        {
            T? modal = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (modal != null && !seen)
            {
                seen = true;
                try
                {
                    // Mono lays the form out after it shows.
                    Pump(200);
                    inspect(modal);
                }
                catch (Exception e)
                {
                    failure = e;
                }

                modal.Close();
            }
        };
        timer.Start();
        try
        {
            open();
            PumpUntil(() => seen);
        }
        finally
        {
            timer.Dispose();
        }

        if (failure != null)
        {
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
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
        Settle();
    }

    /// <summary>A key press as the form sees it through KeyPreview.</summary>
    public void Press(Keys keys)
    {
        Call(Form, "OnKeyDown", new KeyEventArgs(keys));
        Settle();
    }

    /// <summary>A click on a menu item as the menu reports it (Mono's PerformClick skips ItemClicked).</summary>
    public static void ClickMenuItem(ToolStrip menu, string text)
    {
        ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        Call(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(item));
        item.PerformClick();
        Settle();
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
        Settle();
    }

    /// <summary>Picks through the Random button in the folder named in the folder box.</summary>
    public void PickInFolder(string folder)
    {
        Get<TextBox>("TextBoxFolder").Text = folder;
        Click("RandomButton");
    }

    /// <summary>
    /// From now on answers every BetterMessageBoxDialog that opens with the button of that result,
    /// and returns the texts shown from now on. Before the first call, a dialog that opens is
    /// unexpected: it is closed and fails the test.
    /// </summary>
    public List<string> Answer(DialogResult? result)
    {
        _answer = result;
        _shown = new List<string>();
        if (_answerTimer == null)
        {
            _answerTimer = new System.Windows.Forms.Timer { Interval = 50 };
            _answerTimer.Tick += (_, _) =>
            {
                foreach (BetterMessageBoxDialog dialog in Application.OpenForms.OfType<BetterMessageBoxDialog>().Where(d => d.Visible).ToList())
                {
                    string text = Get<Label>(dialog, "lblMessages").Text;
                    if (_answer == null)
                    {
                        Unexpected.Add(text);
                        dialog.Close();
                        continue;
                    }

                    _shown.Add(text);
                    Get<FlowLayoutPanel>(dialog, "flwpnlButtons").Controls.OfType<Button>().First(b => b.DialogResult == _answer && b.Visible).PerformClick();
                }
            };
            _answerTimer.Start();
        }

        return _shown;
    }

    public List<string> Unexpected { get; } = new List<string>();

    /// <summary>Pumps until every async void handler has finished.</summary>
    public static void Settle()
    {
        PumpUntil(() => _context == null || _context.Pending == 0);
        Application.DoEvents();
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
        _answerTimer?.Dispose();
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

    /// <summary>Makes the program's random draws visit each index in turn, so a test can rely on them.</summary>
    private void UseCyclingRandom() => Set("_random", new CyclingRandom());

    private sealed class CyclingRandom : Random
    {
        private int _draws;

        public override int Next(int minValue, int maxValue) => minValue + (_draws++ % (maxValue - minValue));
    }

    /// <summary>Hands work to the WinForms context and counts the async void methods running.</summary>
    private sealed class PendingContext : SynchronizationContext
    {
        private readonly SynchronizationContext _inner;
        private int _pending;

        public PendingContext(SynchronizationContext inner)
        {
            _inner = inner;
        }

        public int Pending => Volatile.Read(ref _pending);

        public override void Post(SendOrPostCallback d, object? state) => _inner.Post(d, state);

        public override void Send(SendOrPostCallback d, object? state) => _inner.Send(d, state);

        public override void OperationStarted() => Interlocked.Increment(ref _pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref _pending);

        public override SynchronizationContext CreateCopy() => this;
    }
}
