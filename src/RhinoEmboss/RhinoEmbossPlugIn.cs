/*
 * Runs the emboss plug-in inside Rhino from startup to shutdown. OnLoad loads settings, checks the
 * license, sets the user folder paths, rebuilds folders and copies library files when needed,
 * builds the brush and texture libraries and sets the display materials. It can then query an
 * update server and show an update dialog. It also hooks Rhino's Idle event so that, at most every
 * 30 seconds, a background worker writes the document's plug-in meshes to an emergency file.
 * OnShutdown saves unsaved brushes and removes that file. Other code reaches the plug-in through
 * the static ThePlugIn, which the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.ApplicationSettings;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.Runtime;
using Rhino.UI;
using Rhino.Collections;
using RhinoEmboss.Commands.Update;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Libraries;
using RhinoEmboss.Kernel.License;
using RhinoEmboss.Kernel.Options;
using RhinoEmboss.Kernel.OpenGL;
using RhinoEmboss.Kernel.Tools;
using RhinoEmboss.UI.Controls;
using Rhino.DocObjects.Tables;
using RhinoEmboss.Commands.EmbossControls;
using Resources;

namespace RhinoEmboss
{
  /// <summary>
  /// Singleton plug-in object: Rhino constructs it, and the constructor publishes it through
  /// ThePlugIn, so the static helpers and the rest of the plug-in share this one set of folders,
  /// libraries and flags.
  /// </summary>
  public class RhinoEmbossPlugIn : PlugIn
  {
    #region members

    #region in Kernel

    public OpenGLMaterial OpenGLMaterial = new OpenGLMaterial();
    /// <summary>
    /// Stays null until other code assigns Project; while it is null the idle save in WriteDocument
    /// does nothing.
    /// </summary>
    private EmbossProject _project;
    private BrushLibrary _brushLibrary;
    private TexturesLibrary _texturesLibrary;
    
    /// <summary>
    /// These paths stay null until OnLoad sets them, all under UserFolder, before it calls
    /// CheckRegistryContent, which reads them.
    /// </summary>
    public string BrushesFolder;
    public string MaterialsFolder;
    public string TempFolder;
    public string TexturesFolder;
    public string UserFolder;
    public string LogFilePath;

    /// <summary>
    /// Filled by LoadMaterials, which OnLoad calls after the libraries are created.
    /// </summary>
    public Color MeshWireColor;
    public DisplayMaterial RenderedMaterial;
    public DisplayMaterial ShadedMaterial;
    #endregion

    /// <summary>
    /// Created in OnLoad, so License is null before the plug-in loads.
    /// </summary>
    private Kernel.License.License _license;

    /// <summary>
    /// Set by the update check. IsServerThere becomes true once the reachability probe succeeds,
    /// even if the download later fails or returns nothing usable.
    /// </summary>
    public bool IsNewVersionAvailable;
    public bool IsServerThere;

    /// <summary>
    /// Minimum gap in seconds between idle saves, set to 30 in OnLoad. _lastIdleSave starts at
    /// construction time, so the first save comes no sooner than 30 seconds later.
    /// </summary>
    private int _secondsAfterLastIdle;
    private DateTime _lastIdleSave = DateTime.Now;
    /// <summary>
    /// Null until the first update check, which resets both to empty and fills them only when a
    /// newer version is found.
    /// </summary>
    private string _updateLinkDownload;
    private string _updaterNewVersion;
    private string _applicationName;
    private string _applicationVersion;

    public string ApplicationName
    {
      get
      {
        return _applicationName;
      }
      set
      {
        _applicationName = value;
      }
    }
    public string ApplicationVersion
    {
      get
      {
        return _applicationVersion;
      }
      set
      {
        _applicationVersion = value;
      }
    }
    public Kernel.License.License License
    {
      get
      {
        return _license;
      }
    }
    public EmbossProject Project
    {
      get
      {
        return _project;
      }
      set
      {
        _project = value;
      }
    }
    public BrushLibrary BrushLibrary
    {
      get
      {
        return _brushLibrary;
      }
      set
      {
        _brushLibrary = value;
      }
    }
    public TexturesLibrary TextureLibrary
    {
      get
      {
        return _texturesLibrary;
      }
      set
      {
        _texturesLibrary = value;
      }
    }

    /// <summary>
    /// Static, so it keeps its value across calls. OnLoad sets it to a file under UserFolder, and
    /// WriteDocument may replace it with the active document's name.
    /// </summary>
    private static string _emergencySaveFilePath;

    #endregion

    #region properties

    // read only access to Update Link to Download
    public string UpdaterNewVersion
    {
      get
      {
        return _updaterNewVersion;
      }
    }
    public string UpdaterLinkDownload
    {
      get
      {
        return _updateLinkDownload;
      }
    }

    /// <summary>
    /// Loading at startup makes OnLoad run when Rhino starts, so the folder setup, the update check
    /// and the idle save hook are in place before any command runs.
    /// </summary>
    public override PlugInLoadTime LoadTime
    {
      get
      {
        return PlugInLoadTime.AtStartup;
      }
    }
    public static string EmergencySaveFilePath
    {
      get
      {
        return _emergencySaveFilePath;
      }
    }

    #endregion

    private static RhinoEmbossPlugIn _thePlugIn;
    public static RhinoEmbossPlugIn ThePlugIn
    {
      get
      {
        return _thePlugIn;
      }
    }
    /// <summary>
    /// Each construction overwrites the static instance, so ThePlugIn always points to the most
    /// recently built object.
    /// </summary>
    public RhinoEmbossPlugIn()
    {
      _thePlugIn = this;
    }

    //Set Rhino's display language
    private static void SetCurrentCulture()
    {
      // Maps Rhino's language id to a UI culture for the calling thread only. Both Spanish ids
      // share es-ES, and any id not listed falls back to en-US. It is called from the Initialized
      // handler, so the mapping uses the language Rhino settled on.
      int id = AppearanceSettings.LanguageIdentifier;
      switch (id)
      {
        case (int)Languages.Czech:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("cs-CZ");
          break;
        case (int)Languages.German:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
          break;
        case (int)Languages.Spanish:
        case (int)Languages.SpanishModern:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("es-ES");
          break;
        case (int)Languages.French:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");
          break;
        case (int)Languages.Italian:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("it-IT");
          break;
        case (int)Languages.Japanese:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("ja-JP");
          break;
        case (int)Languages.ChineseSimplified:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("zh-CN");
          break;
        case (int)Languages.ChineseTraditional:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("zh-TW");
          break;
        default:
          Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
          break;
      }
    }

    public static void OpenPanel()
    {
      // The panel is registered and opened only when it is not already visible, and it opens as a
      // sibling of the panel whose id is targetId.
      if (Panels.IsPanelVisible(RhinoEmbossControl.Id) == false)
      {
        Guid targetId = new Guid("3610BF83-047D-4F7F-93FD-163EA305B493");
        Panels.RegisterPanel(ThePlugIn, typeof(RhinoEmbossControl), StringResources.sRhinoEmboss, ImageResources.RhinoEmboss);
        bool pro = Panels.OpenPanelAsSibling(RhinoEmbossControl.Id, targetId);
      }
    }

    #region public methods
    #region Materials
    public void LoadMaterials()
    {
      //Wire display mode for meshes.
      MeshWireColor = Color.FromArgb(230, 255, 155, 0);

      //Shaded display mode for meshes.
      Color A = Color.FromArgb(192, 192, 192);
      Color B = Color.FromArgb(132, 162, 198);
      // The shaded material is created once and updated in place on later calls. Being two-sided,
      // its back faces take the blue-grey B for ambient, diffuse and emission.
      if (ShadedMaterial == null)
        ShadedMaterial = new DisplayMaterial();
      ShadedMaterial.Ambient = A;
      ShadedMaterial.Diffuse = Color.FromArgb(106, 106, 106);
      ShadedMaterial.Specular = Color.FromArgb(70, 70, 70);
      ShadedMaterial.Emission = Color.FromArgb(84, 83, 54);
      ShadedMaterial.Shine = 0.5;
      ShadedMaterial.IsTwoSided = true;
      ShadedMaterial.BackAmbient = B;
      ShadedMaterial.BackDiffuse = B;
      ShadedMaterial.BackEmission = B;

      //Rendered display mode for meshes.
      if (ThePlugIn.RenderedMaterial == null)
        ThePlugIn.RenderedMaterial = new DisplayMaterial();
      // Every call ends with a new rendered material whose ambient, diffuse, specular and emission
      // are all white.
      ThePlugIn.RenderedMaterial = new DisplayMaterial();
      RenderedMaterial.Ambient = Color.White;
      RenderedMaterial.Diffuse = Color.White;
      RenderedMaterial.Specular = Color.White;
      RenderedMaterial.Emission = Color.White;
      RenderedMaterial.Shine = 0.5;
    }
    #endregion

    /// <summary>
    /// Update check. It reads a URL from the registry value "UpdateUrl", falling back to a built-in
    /// address. It probes the URL, then downloads a text of the form "version;link". A positive
    /// result from Info.CompareVersions(new, installed) counts as a newer version; for example,
    /// "1.2.0;L" against an installed 1.1.0 is newer. Only then are IsNewVersionAvailable and the
    /// two updater strings set.
    /// </summary>
    public void ConnectIXVANORServer()
    {
      try
      {
        IsServerThere = false;
        IsNewVersionAvailable = false;
        // Resetting first means an early return or an exception leaves no stale result from an
        // earlier call.
        _updaterNewVersion = string.Empty;
        _updateLinkDownload = string.Empty;

        string url = Register.LoadOnCu(@"UpdateUrl");
        if (string.IsNullOrEmpty(url)) url = @"https://updates.example/server/rh5/app/rhinoemboss.app";
        bool bIsThereServer = IsServerAvailable(url);
        WriteLog(bIsThereServer ? "Sussecc: Conect to server." : "Failure: Can not connect to server.");

        if (!bIsThereServer)
        {
          RhinoApp.WriteLine(StringResources.sRhinoEmboss + @": " + StringResources.sCan_not_connect_to_server_IXVANOR_Solutions);
          return;
        }

        IsServerThere = true;
        // Check if there is a Proxy in use. 
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        Uri uri = proxy.GetProxy(new Uri(url));
        // The download waits up to 20000 ms, while the reachability probe waits only 5000 ms.
        TimeoutWebClient wc = new TimeoutWebClient(20000);

        // The system proxy is attached only when it carries credentials; otherwise the client
        // keeps its own default.
        if (proxy.Credentials != null)
        {
          // Set the proxy
          wc.Proxy = proxy;
        }

        string value = wc.DownloadString(url);

        if (string.IsNullOrEmpty(value))
        {
          return;
        }

        IsServerThere = true;
        // compare the version
        string[] aux = value.Split(new[] { ';' });

        // A response with no semicolon or more than one returns silently, without a console
        // message.
        if (aux.Length != 2)
        {
          return;
        }

        string newVersion = aux[0];
        string linkDownload = aux[1];

        // An empty version or link is reported to the user the same way as being up to date.
        if (string.IsNullOrEmpty(newVersion) || string.IsNullOrEmpty(linkDownload))
        {
          RhinoApp.WriteLine(StringResources.sRhinoEmboss + @": " + StringResources.sYou_have_installed_the_latest_version__Enjoy_);
          return;
        }

        string strThisVersion = ThePlugIn.Version.ToString(CultureInfo.InvariantCulture);

        // is there a new version??
        bool result = Info.CompareVersions(newVersion, strThisVersion) > 0;
        if (!result)
        {
          RhinoApp.WriteLine(StringResources.sRhinoEmboss + @": " + StringResources.sYou_have_installed_the_latest_version__Enjoy_);
          return;
        }

        IsNewVersionAvailable = true;
        _updaterNewVersion = aux[0];
        _updateLinkDownload = linkDownload;
      }
      catch
      {
        // Any exception, including one from WriteLog or the download, ends here with the flags
        // still at their reset values.
        RhinoApp.WriteLine(StringResources.sRhinoEmboss + @": " + StringResources.sCan_not_connect_to_server_IXVANOR_Solutions);
      }
      return;
    }

    /// <summary>
    /// Appends one line of the form "time -&gt; version: V, comment: C". There is no try block, so
    /// an IO failure, such as a missing folder, reaches the caller.
    /// </summary>
    public void WriteLog(string comment)
    {
      string text = string.Format("{0} -> version: {1}, comment: {2}{3}",
                                 DateTime.Now, ThePlugIn.Version.ToString(CultureInfo.InvariantCulture), comment, Environment.NewLine);
      File.AppendAllText(ThePlugIn.LogFilePath, text);
    }

    public void DeleteLog()
    {
      if (File.Exists(LogFilePath))
      {
        File.Delete(LogFilePath);
      }
    }

    /// <summary>
    /// Returns true only for a 200 response within 5 seconds, sent with the default network
    /// credentials. Any exception, such as a timeout or an error status raised by GetResponse,
    /// yields false.
    /// </summary>
    private bool IsServerAvailable(string strServer)
    {
      try
      {
        HttpWebRequest reqFp = (HttpWebRequest)WebRequest.Create(strServer);
        reqFp.Timeout = 5000;
        reqFp.Credentials = CredentialCache.DefaultNetworkCredentials;
        HttpWebResponse rspFp = (HttpWebResponse)reqFp.GetResponse();
        if (rspFp.StatusCode == HttpStatusCode.OK)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }

    private string GetApplicationVersion()
    {
      // Trace: for "1.1.0" the first dot is at 1 and the second at 3, so Substring(0, 3) gives
      // "1.1". For "1.1" the second IndexOf returns -1 and Substring throws, so the catch returns
      // the full string; a version with no dot goes the same way.
      string result = Version;
      try
      {
        //Version looks like this '1.1.0' and we need to get rid of first portion
        int index = result.IndexOf('.');
        int lastIndex = result.IndexOf('.', index + 1);
        return result.Substring(0, lastIndex);
      }
      catch
      {
        return result;
      }
    }

    #region Options Form

    /// <summary>
    /// The four plug-in pages are added before the base call, in this order: license, settings,
    /// brush manager, textures.
    /// </summary>
    protected override void OptionsDialogPages(List<OptionsDialogPage> pages)
    {
      LicenseInfoPage panels = new LicenseInfoPage();
      pages.Add(panels);
      pages.Add(new SettingsPage());
      pages.Add(new BrushManagerPage());
      pages.Add(new TextureOptionsPage());
      base.OptionsDialogPages(pages);
    }
    #endregion

    #endregion

    #region private methods

    #region License
    // Gets string from registry.
    private void CheckRegistryContent()
    {
      // The AppData RhinoEmboss tree is rebuilt when the registry holds no version, when this
      // build's version compares as newer, or when the folder is missing.
      bool generate = false;
      string vRegistry = Register.LoadOnCu(@"Version");
      if (string.IsNullOrEmpty(vRegistry))
      {
        generate = true;
      }

      string vThisInfo = Info.GetVersion();
      int compare = Info.CompareVersions(vThisInfo, vRegistry);
      if (compare > 0)
      {
        generate = true;
      }

      string assemblyLocation = Assembly.GetExecutingAssembly().Location;
      assemblyLocation = Path.GetDirectoryName(assemblyLocation);
      string userFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\RhinoEmboss";
      if (Directory.Exists(userFolder) == false)
      {
        generate = true;
      }

      if (generate)
      {
        // Generates the registry key. This procees delete old files and re-generates directories and itens.
        string userFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\RhinoEmboss";
        string userBrushPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\RhinoEmboss\Brush";
        string userTexturePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\RhinoEmboss\Textures";
        string userMaterialPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\RhinoEmboss";

        // delete user folder
        if (Directory.Exists(userFolderPath))
        {
          // Recursive delete: everything under the AppData RhinoEmboss folder is removed before
          // the Brush and Textures subfolders are recreated.
          Directory.Delete(userFolderPath, true);
        }

        // create folders
        if (!Directory.Exists(userBrushPath))
        {
          Directory.CreateDirectory(userBrushPath);
        }

        if (!Directory.Exists(userTexturePath))
        {
          Directory.CreateDirectory(userTexturePath);
        }

        // userMaterialPath equals userFolderPath, which the Brush CreateDirectory call has already
        // recreated as a parent, so this check finds it present.
        if (!Directory.Exists(userMaterialPath))
        {
          DirectoryInfo di = Directory.CreateDirectory(userMaterialPath);
        }

        RhinoApp.WriteLine(@"\- {0}: " + StringResources.sCreating_user_folder___, ApplicationName);

        // copy files to folders
        if (assemblyLocation != null)
        {
          // Library reside in Plugin folder
          string libraryFolder = Directory.GetParent(assemblyLocation).FullName;
          libraryFolder = Path.Combine(libraryFolder, "Libraries");

          // Each library is copied only when its folder under UserFolder is absent, so brushes,
          // materials and textures already there are never overwritten. That tree is separate from
          // the AppData RhinoEmboss tree deleted above.
          if (!Directory.Exists(BrushesFolder))
          {
            DirectoryInfo di = Directory.CreateDirectory(BrushesFolder);
            // Copy files
            string source = Path.Combine(libraryFolder, "Brushes");
            CopyFileBetweenFolders(source, BrushesFolder);
          }

          if (!Directory.Exists(MaterialsFolder))
          {
            DirectoryInfo di = Directory.CreateDirectory(MaterialsFolder);
            // Copy files
            string source = Path.Combine(libraryFolder, "Materials");
            CopyFileBetweenFolders(source, MaterialsFolder);
          }

          if (!Directory.Exists(TexturesFolder))
          {
            Directory.CreateDirectory(TexturesFolder);
            // Copy files
            string source = Path.Combine(libraryFolder, "Textures");
            CopyFileBetweenFolders(source, TexturesFolder);
          }
        }
      }

      // check the temp folder
      if (!Directory.Exists(TempFolder))
      {
        Directory.CreateDirectory(TempFolder);
      }

      // save/update this info
      string version = Info.GetVersion();
      // Saving the current version on every load means the next load rebuilds only if the version
      // goes up or the folder disappears.
      bool save = Register.SaveOnCu(@"Version", version);

      assemblyLocation = Assembly.GetExecutingAssembly().Location;
      assemblyLocation = Path.GetDirectoryName(assemblyLocation);
      string localAppFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
      string toolbarFolder = localAppFolder + @"\McNeel\Rhinoceros\5.0\Plug-ins\0a93cd49-95d6-4f86-9c62-590b6afd81d1\toolbars";
      if (!Directory.Exists(toolbarFolder))
      {
        DirectoryInfo di = Directory.CreateDirectory(toolbarFolder);
      }
      string toolbarFilePathInAppData = Path.Combine(toolbarFolder, "RhinoEmboss.rui");
      string toolbarFilePathInPlugin = Path.Combine(assemblyLocation, "Toolbars", "RhinoEmboss.rui");
      // The toolbar file is copied only on first run, or after it has been deleted. Once copied,
      // it is opened unless Rhino already has it loaded.
      if (!File.Exists(toolbarFilePathInAppData))
      {
        if (File.Exists(toolbarFilePathInPlugin))
        {
          File.Copy(toolbarFilePathInPlugin, toolbarFilePathInAppData, true);
          ToolbarFile tf = RhinoApp.ToolbarFiles.FindByPath(toolbarFilePathInAppData);
          if (tf == null)
          {
            ToolbarFile op = RhinoApp.ToolbarFiles.Open(toolbarFilePathInAppData);
          }
        }
      }
    }

    private void CopyFileBetweenFolders(string source, string target)
    {
      // Copies only the top-level files of source and skips subfolders. File.Copy does not
      // overwrite, so an existing destination file throws. The catch then shows the exception in a
      // message box, and the remaining files are not copied.
      try
      {
        if (!Directory.Exists(source))
        {
          return;
        }
        if (!Directory.Exists(target))
        {
          return;
        }

        string[] fileEntries = Directory.GetFiles(source);
        
        foreach (string fileName in fileEntries)
        {
          string justName = Path.GetFileName(fileName);
          if (justName != null)
          {
            string destFile = Path.Combine(target, justName);
            File.Copy(fileName, destFile);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString(), StringResources.sRhinoEmboss);
      }
    }
    #endregion
    private void SaveDocumentInBackground()
    {
      // saves the document as non-blocking...
      var backgroundWorker = new BackgroundWorker();
      backgroundWorker.DoWork += WriteDocument;
      backgroundWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
      {
        backgroundWorker.Dispose();
      };
      backgroundWorker.RunWorkerAsync();
    }

    #endregion

    #region events
    protected override LoadReturnCode OnLoad(ref string errorMessage)
    {
      // Settings are loaded before anything else, and the culture is applied only once Rhino
      // raises Initialized.
      Kernel.Settings.LoadSettings();
      RhinoApp.Initialized += RhinoApp_Initialized;

      // verify license
      _license = new Kernel.License.License();

      RhinoApp.WriteLine(StringResources.sWelcome_to_RhinoEmboss + @" [Version {0}]", _thePlugIn.Version);

      // An invalid license whose problem is not one of the three listed cases prints nothing;
      // loading continues either way.
      if (_license.IsValid())
      {
        if (_license.IsEvaluation())
        {
          RhinoApp.WriteLine(StringResources.sRhinoEmbossEvaluationVersion0DaysRemaining, _license.RemainingDays());
        }
      }
      else
      {
        LicenseProblems problems = _license.LicenseProblem;
        switch (problems)
        {
          case LicenseProblems.LicenseExpired:
            RhinoApp.WriteLine(StringResources.sRhinoEmboss_license_is_expired_);
            break;
          case LicenseProblems.LicenseInvalidProductKey:
            RhinoApp.WriteLine(StringResources.sRhinoEmboss_license_is_invalid_);
            break;
          case LicenseProblems.LicenseNeedsToBeActivated:
            RhinoApp.WriteLine(StringResources.sRhinoEmboss_license_needs_to_be_activated_);
            break;
        }
      }
      
      //end of license validation

      ApplicationName = StringResources.sRhinoEmboss;
      ApplicationVersion = GetApplicationVersion();

      //Validate user folder
      UserFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                          "McNeel", "Rhinoceros", "Plug-ins",
                                          ApplicationName, "UserFolder");
      BrushesFolder = System.IO.Path.Combine(UserFolder, "Brushes");
      MaterialsFolder = System.IO.Path.Combine(UserFolder, "Materials");
      TexturesFolder = System.IO.Path.Combine(UserFolder, "Textures");
      TempFolder = System.IO.Path.Combine(UserFolder, "Temp");
      LogFilePath = System.IO.Path.Combine(UserFolder, "logfile.txt");
      // The folder paths must be set before this call, and the libraries are built only after it
      // has prepared the folders.
      CheckRegistryContent();

      // Validates all plugin libraries. This should be executed just if all user folders is ok.
      BrushLibrary = new BrushLibrary(true);
      TextureLibrary = new TexturesLibrary();

      LoadMaterials();

      // check for updates
      if (Register.LoadOnCu(@"RegCheckForUpdate") != @"NO")
      {
        try
        {
          ConnectIXVANORServer();
          // The update check fills both strings only when it finds a newer version, so the
          // modeless dialog appears only in that case.
          if ((!string.IsNullOrEmpty(_updaterNewVersion)) || (!string.IsNullOrEmpty(_updateLinkDownload)))
          {
            UpdateDlg dlg = new UpdateDlg(_updaterNewVersion, _updateLinkDownload);
            dlg.Show(RhinoApp.MainWindow());
          }
        }
        catch { }
      }

      _emergencySaveFilePath = Path.Combine(UserFolder, "emergencysave.3dm");
      _secondsAfterLastIdle = 30; // 30 segundos
      // The handler runs on every Idle event but returns until 30 seconds have passed since the
      // last save. Example: at 12 s it returns; at 31 s it stamps the time and starts a background
      // save.
      RhinoApp.Idle += (s, e) => { if ((DateTime.Now - _lastIdleSave).TotalSeconds < _secondsAfterLastIdle) return; _lastIdleSave = DateTime.Now; SaveDocumentInBackground(); };

      // log file
      WriteLog("Starting RhinoEmboss");

      return base.OnLoad(ref errorMessage);
    }
    private void RhinoApp_Initialized(object sender, EventArgs e)
    {
      SetCurrentCulture();
    }

    protected override void OnShutdown()
    {
      // Unsaved brushes are written out first. The emergency file is then deleted, but only when
      // UserFolder exists.
      BrushLibrary.SaveUnsaved();
      if (Directory.Exists(UserFolder))
      {
        if (File.Exists(EmergencySaveFilePath))
        {
          File.Delete(EmergencySaveFilePath);
        }
      }
      WriteLog("Stopped RhinoEmboss");
      WriteLog("-----------------------------------------------------------");
      base.OnShutdown();
    }

    protected override bool ShouldCallWriteDocument(FileWriteOptions options)
    {
      // Returning false means the plug-in adds no data of its own to normal 3dm saves; its state
      // travels in mesh user dictionaries and document strings instead.
      return false;
    }

    private void WriteDocument(object sender, DoWorkEventArgs e)
    {
      if (Project == null)
      {
        return;
      }

      // Collects every mesh that is not deleted, including hidden and locked ones.
      ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings
      {
        DeletedObjects = false,
        HiddenObjects = true,
        LockedObjects = true,
        ObjectTypeFilter = ObjectType.Mesh
      };

      List<RhinoObject> list = new List<RhinoObject>(RhinoDoc.ActiveDoc.Objects.GetObjectList(settings));

      // we do not save other RhinoObject, like Brep, nor Meshes that don't have our plugin user dictionary content
      FileWriteOptions options = new FileWriteOptions
      {
        IncludeBitmapTable = true,
        IncludeHistory = true,
        IncludePreviewImage = true,
        IncludeRenderMeshes = false,
        WriteUserData = true
      };

      //save only meshes that have plugin user dictionary
      if (list.Any())
      {
        for (int i = 0; i < list.Count; i++)
        {
          RhinoObject obj = list[i];
          Mesh mesh = obj.Geometry as Mesh;
          if (mesh != null)
          {
            // Only meshes whose user dictionary has the project's primary key are refreshed, each
            // passed with Guid.Empty.
            if (mesh.UserDictionary.ContainsKey(Kernel.ProjectUserDictionary.PrimaryKey()))
            {
              bool result = RhinoEmbossMainUserControl.SaveInfoToRhinoObj(mesh, Guid.Empty);
            }
          }
        }
        // used when the just one mesh is saved. when you have more than one, you do not know what happens
        if (list.Count == 1)
        {
          string projectKey = RhinoDoc.ActiveDoc.Strings.SetString("embossProject", "", list[0].Id.ToString());
          string[] projectNames = RhinoDoc.ActiveDoc.Strings.GetSectionNames();
        }
      }
      else
      {
        // With no meshes at all, a 10 by 10 quad is built in the XY plane from vertices 0 to 3 as
        // a single face. It is tagged with plug-in info, added to the document, recorded under
        // "embossProject" and then hidden.
        Mesh mesh = new Mesh();
        int index1 = mesh.Vertices.Add(new Point3d(0, 0, 0));
        int index2 = mesh.Vertices.Add(new Point3d(0, 10, 0));
        int index3 = mesh.Vertices.Add(new Point3d(10, 10, 0));
        int index4 = mesh.Vertices.Add(new Point3d(10, 0, 0));
        int boxIndex = mesh.Faces.AddFace(0, 1, 2, 3);

        bool save = RhinoEmbossMainUserControl.SaveInfoToRhinoObj(mesh, Guid.Empty);
        Guid objId = RhinoDoc.ActiveDoc.Objects.AddMesh(mesh);
        string projectKey = RhinoDoc.ActiveDoc.Strings.SetString("embossProject", "", objId.ToString());
        bool meshIsHidden = RhinoDoc.ActiveDoc.Objects.Hide(objId, true);
      }

      // When the document has a name, that name replaces the emergency path, and the static field
      // keeps it for later saves and for shutdown.
      if (!string.IsNullOrEmpty(RhinoDoc.ActiveDoc.Name))
      {
        _emergencySaveFilePath = RhinoDoc.ActiveDoc.Name;
      }
      // Write failures are swallowed and the returned flag is not checked, so a failed idle save
      // leaves no trace.
      try
      {
        bool result = RhinoDoc.ActiveDoc.WriteFile(EmergencySaveFilePath, options);
      }
      catch
      {
        // intentionally ignored
      }
    }
    #endregion
  }
}
