/*
 * Points environment variables at a bundled Python environment and its Qt plugins, then checks
 * that the interpreter exists. It uses that interpreter to run one script and waits up to 20
 * seconds for it, then starts the GUI script without waiting. A failure to start the first script
 * is ignored, while a failure to start the second is shown in a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

internal static class Launcher
{
    [STAThread]
    private static void Main()
    {
        string appDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
        string envDir = Path.Combine(appDir, "qt5_env");
        string python = Path.Combine(envDir, "pythonw.exe");

        // These variables are set on this process before either Process.Start, so both child
        // scripts inherit them.
        Environment.SetEnvironmentVariable("PYTHONHOME", envDir);
        string path = Environment.GetEnvironmentVariable("PATH") ?? "";
        // The bundled directories come before the inherited PATH, so their executables and DLLs
        // are found first.
        Environment.SetEnvironmentVariable("PATH",
            envDir + ";" + Path.Combine(envDir, "Library", "bin") + ";" +
            Path.Combine(envDir, "Scripts") + ";" + path);
        Environment.SetEnvironmentVariable("CONDA_DEFAULT_ENV", "qt5");
        string qtPlugins = Path.Combine(envDir, "Lib", "site-packages", "PyQt5", "Qt5", "plugins");
        Environment.SetEnvironmentVariable("QT_PLUGIN_PATH", qtPlugins);
        Environment.SetEnvironmentVariable("QT_QPA_PLATFORM_PLUGIN_PATH", Path.Combine(qtPlugins, "platforms"));

        // Without pythonw.exe, the launcher reports the missing path and exits without starting
        // anything.
        if (!File.Exists(python))
        {
            MessageBox.Show("程序文件缺失：未找到\n" + python + "\n\n请重新安装“极速上架”。",
                "极速上架", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        try
        {
            // The script path is quoted so a path containing spaces stays a single argument.
            ProcessStartInfo chrome = new ProcessStartInfo(python, Quote(Path.Combine(appDir, "chrome_launcher.py")));
            chrome.WorkingDirectory = appDir;
            chrome.UseShellExecute = false;
            chrome.CreateNoWindow = true;
            Process p = Process.Start(chrome);
            // If the script is still running after 20 seconds, the launcher moves on and leaves it
            // running.
            if (p != null) p.WaitForExit(20000);
        }
        catch { }

        // This runs even if the first script failed to start, because the empty catch above
        // swallows that exception.
        try
        {
            ProcessStartInfo gui = new ProcessStartInfo(python, Quote(Path.Combine(appDir, "login_window.py")));
            gui.WorkingDirectory = appDir;
            gui.UseShellExecute = false;
            gui.CreateNoWindow = true;
            // The launcher does not wait, so Main returns once the GUI process has started.
            Process.Start(gui);
        }
        catch (Exception ex)
        {
            MessageBox.Show("启动失败：\n" + ex.Message, "极速上架", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The string is only wrapped in double quotes, and any quotes inside it are left as they are.
    /// </summary>
    private static string Quote(string s)
    {
        return "\"" + s + "\"";
    }
}
