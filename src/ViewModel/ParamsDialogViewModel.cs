/*
 * Backs the parameters dialog: the position, font and caption properties read and write the
 * settings object directly, and Ok stores the chosen blank type and saves it. It also edits two
 * name lists, grade names and course names, through IDataService; the lists load only when the
 * read commands run, and add or delete calls the service and sets a changed flag. Selection
 * travels through the MVVM Light messenger: the send commands broadcast an item, and this
 * instance, registered in the constructor, stores it as the current object that delete acts on. On
 * Ok a change message goes out for each edited list before the result is set.
 */
using FillBlank.Document;
using FillBlank.Model;
using FillBlank.MessageInfrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.IO.IsolatedStorage;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MvvmDialogs;

namespace FillBlank.ViewModel
{
  public class ParamsDialogViewModel : ViewModelBase, IModalDialogViewModel
  {
    /// <summary>
    /// Settings object behind every Caption, position and font property below; they change it in
    /// memory, and only Ok persists it through Save.
    /// </summary>
    private readonly ISettingsModel _settings = SettingsModelBuilder.GetNewSettings();

    private bool? dialogResult;

    public ParamsDialogViewModel(IDataService servPxy)
    {
      Proxy = servPxy;
      // Fixed list of three font families offered to the view as choices.
      TTFnames = new List<FontFamily>();
      TTFnames.Add(new FontFamily("Times New Roman"));
      TTFnames.Add(new FontFamily("Arial"));
      TTFnames.Add(new FontFamily("Courier New"));

      // Both flags start false, so Ok after no list edits broadcasts nothing.
      ChangGradeName = false;
      ChangCourseName = false;
      this.SetName("Параметры");
      GradeNames = new ObservableCollection<GradeName>();
      CourseNames = new ObservableCollection<CourseName>();

      // The placeholders must exist before ReceiveGradeName and ReceiveCourseName run, since those
      // register for messages only when the current object is non-null; NewGradeNameString is
      // still null here, so both placeholders have Id 0 and no name.
      NewGradeName();
      NewCourseName();

      OkCommand = new RelayCommand(Ok);
      AddGradeNameCommand = new RelayCommand(AddGradeName, CanAddGradeName);
      ReadGradeNamesCommand = new RelayCommand(GetGradeNames);
      DeleteGradeNameCommand = new RelayCommand<GradeName>(DeleteGradeName, CanDeleteGradeName);
      SendGradeNameCommand = new RelayCommand<GradeName>(SendGradeName);
      AddCourseNameCommand = new RelayCommand(AddCourseName, CanAddCourseName);
      ReadCourseNamesCommand = new RelayCommand(GetCourseNames);
      DeleteCourseNameCommand = new RelayCommand<CourseName>(DeleteCourseName, CanDeleteCourseName);
      SendCourseNameCommand = new RelayCommand<CourseName>(SendCourseName);
      // The stored Blank text decides the type: anything containing Бакалавр selects Бакалавр,
      // every other value falls back to Аспирант. Ok writes the enum name back, so the choice
      // survives the next opening.
      SelectedBlank = BlankEnum.Аспирант;
      if (_settings.Blank.Contains("Бакалавр"))
      {
        SelectedBlank = BlankEnum.Бакалавр;
      }
      ReceiveGradeName();
      ReceiveCourseName();
    }

    public bool? DialogResult
    {
      get { return dialogResult; }

      // MVVM Light's Set notifies only on a change; Ok sets true, which the dialog service reads
      // as the dialog's result.
      private set { this.Set(() => this.DialogResult, ref dialogResult, value); }
    }

    public ICommand OkCommand { get; }

    /// <summary>
    /// Replacing the whole collection notifies the view; the commands instead add to and remove
    /// from the existing instance.
    /// </summary>
    public ObservableCollection<CourseName> CourseNames
    {
      get { return _CourseNames; }
      set
      {
        _CourseNames = value;
        RaisePropertyChanged("CourseNames");
      }
    }
    private ObservableCollection<CourseName> _CourseNames;

    /// <summary>
    /// The course name that delete works on: set when a course-name message arrives, to the new
    /// entity by AddCourseName, and back to an Id 0 placeholder by NewCourseName and
    /// DeleteCourseName.
    /// </summary>
    public CourseName CourseNameObj
    {
      get { return _CourseNameObj; }
      set
      {
        _CourseNameObj = value;
        RaisePropertyChanged("CourseNameObj");
      }
    }
    private CourseName _CourseNameObj;

    public ObservableCollection<GradeName> GradeNames
    {
      get { return _GradeNames; }
      set
      {
        _GradeNames = value;
        RaisePropertyChanged("GradeNames");
      }
    }
    private ObservableCollection<GradeName> _GradeNames;

    /// <summary>
    /// Grade counterpart of CourseNameObj, set from the same three sources.
    /// </summary>
    public GradeName GradeNameObj
    {
      get { return _GradeNameObj; }
      set
      {
        _GradeNameObj = value;
        RaisePropertyChanged("GradeNameObj");
      }
    }
    private GradeName _GradeNameObj;

    /// <summary>
    /// Text typed for a new grade name; Add is disabled only while it is null, so an empty string
    /// still enables it, and AddGradeName resets it to null.
    /// </summary>
    public String NewGradeNameString
    {
      get { return _NewGradeNameString; }
      set
      {
        _NewGradeNameString = value;
        RaisePropertyChanged("NewGradeNameString");
      }
    }
    private String _NewGradeNameString;

    public String NewCourseNameString
    {
      get { return _NewCourseNameString; }
      set
      {
        _NewCourseNameString = value;
        RaisePropertyChanged("NewCourseNameString");
      }
    }
    private String _NewCourseNameString;

    /// <summary>
    /// Set true by any add or delete, even when the service returned Id 0 and nothing was added; Ok
    /// reads it to decide whether to send the change message.
    /// </summary>
    private bool ChangCourseName { get; set; }

    private bool ChangGradeName { get; set; }

    public BlankEnum SelectedBlank
    {
      get { return _BlankEnum; }
      set
      {
        _BlankEnum = value;
        RaisePropertyChanged("SelectedBlank");
      }
    }
    private BlankEnum _BlankEnum;

    /// <summary>
    /// Data service that creates, deletes and lists the names; the delete methods reach it through
    /// the backing field, the rest through this property.
    /// </summary>
    public IDataService Proxy
    {
      get { return _serviceProxy; }
      set
      {
        _serviceProxy = value;
        RaisePropertyChanged("Proxy");
      }
    }
    private IDataService _serviceProxy;

    private void OkExecute()
    {
      if (ChangGradeName)
      {
        SendGradeNameInformChange(true);
      }
      if (ChangCourseName)
      {
        SendCourseNameInformChange(true);
      }
      _settings.Save();
      Messenger.Default.Send<SimpleMessage>(new SimpleMessage { Type = SimpleMessage.MessageType.SwitchToMain });
    }

    private void Ok()
    {
      // Change messages go out before saving so receivers learn of list edits; the flags are not
      // reset afterwards.
      if (ChangGradeName)
      {
        SendGradeNameInformChange(true);
      }
      if (ChangCourseName)
      {
        SendCourseNameInformChange(true);
      }
      // Stored as the enum's name, which the constructor's Contains check reads back.
      _settings.Blank = SelectedBlank.ToString();
      _settings.Save();
      DialogResult = true;
    }

    private bool CanOkExecute()
    {
      return (_settings.Modified);
    }

    /// <summary>
    /// Id 0 marks an entity not stored in the database, which keeps CanDeleteGradeName false for
    /// this placeholder.
    /// </summary>
    private void NewGradeName()
    {
      GradeName ent = new GradeName()
      {
        Id = 0,
        Name = NewGradeNameString,
      };
      GradeNameObj = ent;
    }

    private void NewCourseName()
    {
      CourseName ent = new CourseName()
      {
        Id = 0,
        Name = NewCourseNameString,
      };
      CourseNameObj = ent;
    }

    private void AddGradeName()
    {
      GradeName ent = new GradeName()
      {
        Id = 0,
        Name = NewGradeNameString,
      };
      // The new entity becomes the selection before the service call, so the Id assigned below
      // also shows in GradeNameObj and makes it deletable.
      GradeNameObj = ent;

      // The service returns the stored row's Id; with 7 the entity joins the list, with 0 it stays
      // out of the list but remains the selection.
      ent.Id = Proxy.CreateGradeName(ent);
      // NewEntity to Observable collection
      if (ent.Id != 0)
      {
        GradeNames.Add(GradeNameObj);
      }

      // Clearing the text disables the command until a new name is typed.
      NewGradeNameString = null;
      ChangGradeName = true;
    }

    private bool CanAddGradeName()
    {
      if (NewGradeNameString == null)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    private void AddCourseName()
    {
      CourseName ent = new CourseName()
      {
        Id = 0,
        Name = NewCourseNameString,
      };
      CourseNameObj = ent;

      ent.Id = Proxy.CreateCourseName(ent);
      if (ent.Id != 0)
      {
        CourseNames.Add(CourseNameObj);
      }

      NewCourseNameString = null;
      ChangCourseName = true;
    }

    private bool CanAddCourseName()
    {
      if (NewCourseNameString == null)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// The obj argument is ignored; the row deleted is CourseNameObj. List removal uses reference
    /// equality, since CourseName does not override Equals, and does nothing if that object is not
    /// in the list.
    /// </summary>
    private void DeleteCourseName(CourseName obj)
    {
      // Only rows with a nonzero Id go to the service; an Id 0 entity is just dropped from the
      // list.
      if (CourseNameObj.Id != 0)
      {
        _serviceProxy.DeleteCourseName(CourseNameObj);
      }
      CourseNames.Remove(CourseNameObj);
      // Afterwards the selection is a fresh Id 0 placeholder, so delete disables itself.
      NewCourseName();
      ChangCourseName = true;
    }

    private bool CanDeleteCourseName(CourseName obj)
    {
      // Enabled only for a selection with a nonzero Id, that is one read from the service or given
      // an Id by AddCourseName.
      if (CourseNameObj.Id == 0)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Same steps as DeleteCourseName, applied to GradeNameObj and the grade list.
    /// </summary>
    private void DeleteGradeName(GradeName obj)
    {
      if (GradeNameObj.Id != 0)
      {
        _serviceProxy.DeleteGradeName(GradeNameObj);
      }
      GradeNames.Remove(GradeNameObj);
      NewGradeName();
      ChangGradeName = true;
    }

    private bool CanDeleteGradeName(GradeName obj)
    {
      if (GradeNameObj.Id == 0)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    public ICommand OK { get; private set; }
    public ICommand Cancel { get; private set; }

    public ICommand SelectFontCommand { get; private set; }
    public ICommand Settings { get; private set; }
    public ICommand ComboSelectionChangedCommand { get; private set; }
    public ICommand AddGradeNameCommand { get; private set; }
    public ICommand DeleteGradeNameCommand { get; private set; }
    public RelayCommand<GradeName> SendGradeNameCommand { get; set; }
    public RelayCommand<bool> SendGradeNameInformCommand { get; set; }
    public RelayCommand<bool> SendCourseNameInformCommand { get; set; }
    public RelayCommand ReadGradeNamesCommand { get; set; }
    public ICommand AddCourseNameCommand { get; private set; }
    public ICommand DeleteCourseNameCommand { get; private set; }
    public RelayCommand<CourseName> SendCourseNameCommand { get; set; }
    public RelayCommand ReadCourseNamesCommand { get; set; }

    private void CancelExecute()
    {
      Messenger.Default.Send<SimpleMessage>(new SimpleMessage { Type = SimpleMessage.MessageType.SwitchToMain });   //возврат 
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public string Caption
    {
      // Like every settings property below, this reads and writes _settings directly; the equality
      // check skips the write and the notification when the bound value is unchanged, and nothing
      // reaches storage until Ok calls Save.
      get
      {
        return _settings.Caption;
      }

      set
      {
        if (_settings.Caption == value)
        {
          return;
        }

        _settings.Caption = value;

        RaisePropertyChanged("Caption");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public string Place
    {
      get
      {
        return _settings.Place;
      }

      set
      {
        if (_settings.Place == value)
        {
          return;
        }

        _settings.Place = value;

        RaisePropertyChanged("Place");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public int DTop
    {
      get
      {
        return _settings.DTop;
      }

      set
      {
        if (_settings.DTop == value)
        {
          return;
        }

        _settings.DTop = value;

        RaisePropertyChanged("DTop");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public int DLeft
    {
      get
      {
        return _settings.DLeft;
      }

      set
      {
        if (_settings.DLeft == value)
        {
          return;
        }

        _settings.DLeft = value;

        RaisePropertyChanged("DLeft");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public int FTop
    {
      get
      {
        return _settings.FTop;
      }

      set
      {
        if (_settings.FTop == value)
        {
          return;
        }

        _settings.FTop = value;

        RaisePropertyChanged("FTop");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public int FLeft
    {
      get
      {
        return _settings.FLeft;
      }

      set
      {
        if (_settings.FLeft == value)
        {
          return;
        }

        _settings.FLeft = value;

        RaisePropertyChanged("FLeft");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public int BTop
    {
      get
      {
        return _settings.BTop;
      }

      set
      {
        if (_settings.BTop == value)
        {
          return;
        }

        _settings.BTop = value;

        RaisePropertyChanged("BTop");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public int BLeft
    {
      get
      {
        return _settings.BLeft;
      }

      set
      {
        if (_settings.BLeft == value)
        {
          return;
        }

        _settings.BLeft = value;

        RaisePropertyChanged("BLeft");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public double FntTitleSize
    {
      get
      {
        return _settings.FntTitleSize;
      }

      set
      {
        if (_settings.FntTitleSize == value)
        {
          return;
        }

        _settings.FntTitleSize = value;

        RaisePropertyChanged("FntTitleSize");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public double FntTextSize
    {
      get
      {
        return _settings.FntTextSize;
      }

      set
      {
        if (_settings.FntTextSize == value)
        {
          return;
        }

        _settings.FntTextSize = value;

        RaisePropertyChanged("FntTextSize");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public double FntDataSize
    {
      get
      {
        return _settings.FntDataSize;
      }

      set
      {
        if (_settings.FntDataSize == value)
        {
          return;
        }

        _settings.FntDataSize = value;

        RaisePropertyChanged("FntDataSize");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public FontFamily FntTitle
    {
      get
      {
        return _settings.FntTitle;
      }

      set
      {
        if ((_settings.FntTitle) == value)
        {
          return;
        }

        _settings.FntTitle = value;

        RaisePropertyChanged("FntTitle");
      }
    }
    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public FontFamily FntText
    {
      get
      {
        return _settings.FntText;
      }

      set
      {
        if ((_settings.FntText) == value)
        {
          return;
        }

        _settings.FntText = value;

        RaisePropertyChanged("FntText");
      }
    }

    /// <summary>
    /// Gets or sets the originator object according parameter _settings
    /// </summary>
    public FontFamily FntData
    {
      get
      {
        return _settings.FntData;
      }

      set
      {
        if ((_settings.FntData) == value)
        {
          return;
        }

        _settings.FntData = value;

        RaisePropertyChanged("FntData");
      }
    }

    /// <summary>
    /// Broadcast to every recipient of GradeNameMessageCommunicator, this instance included, which
    /// takes the item as GradeNameObj; a null item sends nothing and the previous selection stays.
    /// </summary>
    private void SendGradeName(GradeName spl)
    {
      if (spl != null)
      {
        Messenger.Default.Send<GradeNameMessageCommunicator>(new GradeNameMessageCommunicator { Spl = spl });
      }
    }

    /// <summary>
    /// Sends only for true; Ok passes true only when the grade list was edited.
    /// </summary>
    private void SendGradeNameInformChange(bool change)
    {
      if (change)
      {
        Messenger.Default.Send<ChangeGradeNameMessageCommunicator>(new ChangeGradeNameMessageCommunicator { ChangeGradeName = change });
      }
    }

    private void SendCourseNameInformChange(bool change)
    {
      if (change)
      {
        Messenger.Default.Send<ChangeCourseNameMessageCommunicator>(new ChangeCourseNameMessageCommunicator { ChangeCourseName = change });
      }
    }

    /// <summary>
    /// Clearing first keeps repeated reads from duplicating rows; the using block restores the
    /// cursor even if the service throws, leaving the list cleared or partly filled.
    /// </summary>
    private void GetGradeNames()
    {
      using (new WpfWaitCursor())
      {
        GradeNames.Clear();
        var result = Proxy.GetGradeNames();
        foreach (var entity in result)
        {
          GradeNames.Add(entity);
        }
      }
    }

    /// <summary>
    /// Registers this instance with the default Messenger, and each received message replaces
    /// GradeNameObj; the null check passes because the constructor creates the placeholder first.
    /// </summary>
    private void ReceiveGradeName()
    {
      if (GradeNameObj != null)
      {
        Messenger.Default.Register<GradeNameMessageCommunicator>(this, (spl) => { GradeNameObj = spl.Spl; });
      }
    }

    /// <summary>
    /// Course counterpart of ReceiveGradeName, taking the message's Crs field.
    /// </summary>
    private void ReceiveCourseName()
    {
      if (CourseNameObj != null)
      {
        Messenger.Default.Register<CourseNameMessageCommunicator>(this, (spl) => { CourseNameObj = spl.Crs; });
      }
    }

    private void SendCourseName(CourseName crs)
    {
      // A null item is ignored, so the current course selection survives it.
      if (crs != null)
      {
        Messenger.Default.Send<CourseNameMessageCommunicator>(new CourseNameMessageCommunicator { Crs = crs });
      }
    }

    /// <summary>
    /// Same reload as GetGradeNames, for the course list.
    /// </summary>
    private void GetCourseNames()
    {
      using (new WpfWaitCursor())
      {
        CourseNames.Clear();
        var result = Proxy.GetCourseNames();
        foreach (var entity in result)
        {
          CourseNames.Add(entity);
        }
      }
    }

    public List<FontFamily> TTFnames
    {
      get { return _TTFnames; }
      // The setter raises no change notification, so replacing the list after binding does not
      // update the view.
      set
      {
        _TTFnames = value;
      }
    }
    List<FontFamily> _TTFnames;

  }
}
