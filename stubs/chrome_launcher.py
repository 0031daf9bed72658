# Stand-in for the Chrome helper chrome_launcher.py: prints what it was started with.
import os, sys
print(os.path.basename(sys.argv[0]), os.getcwd(), *(os.environ.get(k) for k in
      ("PYTHONHOME", "CONDA_DEFAULT_ENV", "QT_PLUGIN_PATH", "QT_QPA_PLATFORM_PLUGIN_PATH", "PATH")), sep="|")
