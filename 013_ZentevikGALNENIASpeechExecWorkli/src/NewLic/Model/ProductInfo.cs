/*
 * Holds the license status of one product for a WPF view model and works out which licensing
 * commands the UI may offer. Raw license data enters through UpdateLicenseInfo, which derives a
 * candidate state from the fulfillment type and merges it into State. Each State assignment that
 * passes the setter's guard refreshes the five command flags and, for a pending activation, the
 * offline short code. The constructor runs ResetLicenseInfo before any update, so the flags start
 * from the NonExisting state. Instances compare equal by product name and license version.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.NewLic.RegistryManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using LicenseVersion = Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning.LicenseVersion;
#endregion

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model {
  public class ProductInfo : ObservableObject {
    #region PropertyChangedArgs
    /// <summary>
    /// Event args are built once per type from property expressions and reused for every change
    /// notification rather than allocated on each raise.
    /// </summary>
    private static readonly PropertyChangedEventArgs _StateChangedArgs = CreateArgs<ProductInfo>(o => o.State);
    private static readonly PropertyChangedEventArgs _ExpirationDateChangedArgs = CreateArgs<ProductInfo>(o => o.ExpirationDate);
    private static readonly PropertyChangedEventArgs _IsExpiredChangedArgs = CreateArgs<ProductInfo>(o => o.IsExpired);
    private static readonly PropertyChangedEventArgs _IsInfoAvailableChangedArgs = CreateArgs<ProductInfo>(o => o.IsInfoAvailable);
    private static readonly PropertyChangedEventArgs _IsActivateAvailableChangedArgs = CreateArgs<ProductInfo>(o => o.IsActivateAvailable);
    private static readonly PropertyChangedEventArgs _IsRevokeAvailableChangedArgs = CreateArgs<ProductInfo>(o => o.IsRevokeAvailable);
    private static readonly PropertyChangedEventArgs _IsEnterActivationCodeAvailableChangedArgs = CreateArgs<ProductInfo>(o => o.IsEnterActivationCodeAvailable);
    private static readonly PropertyChangedEventArgs _IsCancelPendingActivationAvailableChangedArgs = CreateArgs<ProductInfo>(o => o.IsCancelPendingActivationAvailable);
    private static readonly PropertyChangedEventArgs _ProductKeyChangedArgs = CreateArgs<ProductInfo>(o => o.ProductKey);
    #endregion

    #region identifiers
    public ProductType ProductType {
      // Parses the first two characters of Name as a ProductType, e.g. STCO gives ST; Enum.Parse
      // throws if that prefix is not a ProductType member.
      get { return (ProductType)System.Enum.Parse(typeof(ProductType), Name.ToString().Substring(0, 2)); }
    }

    public ProductName Name { get; internal set; }

    public virtual string LocalizedName {
      get {
        // Listed names map to fixed resource strings; any other name is looked up under
        // "ProductName_" plus the enum name, and ResourceManager returns null when no such entry
        // exists.
        switch (Name) {
          case ProductName.SDBI:
            return Strings.ProductName_PDBI;
          case ProductName.SDCO:
            return Strings.ProductName_PDCO;
          case ProductName.STBI:
            return Strings.ProductName_PTBI;
          case ProductName.STCO:
            return Strings.ProductName_PTCO;
          case ProductName.PDCO:
            return Strings.ProductName_PDCO;
          case ProductName.PTCO:
            return Strings.ProductName_PTCO;
          default:
            return Strings.ResourceManager.GetString("ProductName_" + Name);
        }
      }
    }
    #endregion
    #region license info
    private LicenseState _state;
    public virtual LicenseState State {
      // The getter masks the stored value, so the setter compares against the raw field while
      // UpdateAvailableCommands and UpdateLicenseInfo read the masked one.
      get {
        if (_state == LicenseState.Trial && IsInstalledWithCommonDemoKey)
          return LicenseState.NonExisting; // Common Demo Keys are simulating not existing licenses until activation
        else
          return _state;
      }
      internal set {
        // Assigning NonExisting always passes this guard, so ResetLicenseInfo raises the
        // notification and rebuilds the command flags even when nothing changed; other values act
        // only on a real change. Command flags are rebuilt before the short code is fetched.
        if (_state != value || _state == LicenseState.NonExisting) {
          _state = value;
          RaisePropertyChanged(_StateChangedArgs);
          UpdateAvailableCommands();
          UpdateActivationShortCodeIfNeeded();
        }
      }
    }

    private DateTime _expirationDate;
    public System.DateTime ExpirationDate {
      get { return _expirationDate; }
      internal set {
        if (_expirationDate != value) {
          _expirationDate = value;
          RaisePropertyChanged(_ExpirationDateChangedArgs);
        }
      }
    }

    public virtual string ExpirationDateFormatted {
      get {
        // Checked in order: a missing license shows an empty string, an unlimited date shows "-",
        // a tampered clock shows the mismatch text, and only otherwise the short date. NonExisting
        // wins even when the date is MaxValue.
        if (State == LicenseState.NonExisting)
          return "";
        else if (ExpirationDate == DateTime.MaxValue)
          return "-";
        else if (IsTimeTampered)
          return Strings.TextTimeMismatch;
        else
          return ExpirationDate.ToShortDateString();
      }
    }

    public virtual int RemainingDays {
      get {
        // Counts the expiry day itself: expiring today gives 0 + 1 = 1, and yesterday gives 0,
        // which makes IsExpired true. MaxValue means unlimited and yields Int32.MaxValue; the
        // MinValue date set by ResetLicenseInfo gives a large negative count.
        if (ExpirationDate != DateTime.MaxValue)
          return (ExpirationDate.Date - System.DateTime.Now.Date).Days + 1;
        else
          return Int32.MaxValue;
      }
    }

    public string FulfillmentID { get; internal set; }

    public LicenseVersion LicenseVersion { get; private set; }

    /// <summary>
    /// Created empty by the constructor; the setter is private, but callers can still add to or
    /// clear the dictionary itself.
    /// </summary>
    public Dictionary<System.DateTime, LicenseError> Errors { get; private set; }

    public FeatureName[] Features { get; private set; }

    #endregion
    #region product key and fulfillment key
    public bool IsExpired {
      get { return RemainingDays <= 0; }
    }

    public virtual bool IsInstalledWithCommonDemoKey {
      get {
        var productKey = ProductKey;
        // A missing ProductKey counts as no demo key; otherwise the key is compared with the
        // common demo keys for this product's two-letter type.
        return productKey != null && productKey.IsCommonDemoKeyForProductType(ProductType);
      }
    }

    private ProductKey _productKey;
    public virtual ProductKey ProductKey {
      get { return _productKey; }
      set {
        // ProductKey does not override equality, so this is a reference check: a new instance
        // carrying the same key string still raises the notification, as happens on every
        // UpdateProductKeyFromRegistry call.
        if (_productKey != value) {
          _productKey = value;
          RaisePropertyChanged(_ProductKeyChangedArgs);
        }
      }
    }
    #endregion
    #region available commands
    /// <summary>
    /// Each command flag raises PropertyChanged only on a real change; all five are assigned
    /// together by UpdateAvailableCommands from State.
    /// </summary>
    public bool IsInfoAvailable {
      get { return _isInfoAvailable; }
      internal set {
        if (_isInfoAvailable != value) {
          _isInfoAvailable = value;
          RaisePropertyChanged(_IsInfoAvailableChangedArgs);
        }
      }
    }
    private bool _isInfoAvailable;

    public bool IsActivateAvailable {
      get { return _isActivateAvailable; }
      internal set {
        if (_isActivateAvailable != value) {
          _isActivateAvailable = value;
          RaisePropertyChanged(_IsActivateAvailableChangedArgs);
        }
      }
    }
    private bool _isActivateAvailable;

    public bool IsRevokeAvailable {
      get { return _isRevokeAvailable; }
      internal set {
        if (_isRevokeAvailable != value) {
          _isRevokeAvailable = value;
          RaisePropertyChanged(_IsRevokeAvailableChangedArgs);
        }
      }
    }
    private bool _isRevokeAvailable;

    public bool IsEnterActivationCodeAvailable {
      get { return _isEnterActivationCodeAvailable; }
      internal set {
        if (_isEnterActivationCodeAvailable != value) {
          _isEnterActivationCodeAvailable = value;
          RaisePropertyChanged(_IsEnterActivationCodeAvailableChangedArgs);
        }
      }
    }
    private bool _isEnterActivationCodeAvailable;

    public bool IsCancelPendingActivationAvailable {
      get { return _isCancelPendingActivationAvailable; }
      internal set {
        if (_isCancelPendingActivationAvailable != value) {
          _isCancelPendingActivationAvailable = value;
          RaisePropertyChanged(_IsCancelPendingActivationAvailableChangedArgs);
        }
      }
    }
    private bool _isCancelPendingActivationAvailable;

    /// <summary>
    /// Set only by a ShortCode fulfillment in UpdateLicenseInfo; ResetLicenseInfo leaves it
    /// unchanged.
    /// </summary>
    public virtual bool IsActivatedOffline { get; private set; }

    public string PendingShortCode { get; private set; }
    /// <summary>
    /// An empty string, as set by ResetLicenseInfo or a failed lookup, means no short code is
    /// shown.
    /// </summary>
    public bool IsPendingShortCodeValid { get { return !String.IsNullOrEmpty(PendingShortCode); } }

    /// <summary>
    /// Set by UpdateLicenseInfo when the specification lacks the TrustTime flag, and cleared by
    /// ResetLicenseInfo.
    /// </summary>
    public bool IsTimeTampered { get; internal set; }

    #endregion
    #region constructor
    public ProductInfo(LicenseVersion version, ProductName name, FeatureName[] features) {
      Trace.LogEnter("ProductInfo", "ProductInfo");
      Name = name;
      LicenseVersion = version;
      Features = features;
      this.Errors = new Dictionary<System.DateTime, LicenseError>();

      // Puts the object into NonExisting with empty texts; because that State assignment always
      // passes the setter guard, the command flags are computed here for the first time.
      ResetLicenseInfo();

      // The three computed properties have no setters of their own, so they are registered against
      // ExpirationDate for their change notifications.
      this.AddPropertyDependecy(this, (ProductInfo x) => x.ExpirationDate, (ProductInfo x) => x.IsExpired);
      this.AddPropertyDependecy(this, (ProductInfo x) => x.ExpirationDate, (ProductInfo x) => x.RemainingDays);
      this.AddPropertyDependecy(this, (ProductInfo x) => x.ExpirationDate, (ProductInfo x) => x.ExpirationDateFormatted);
    }
    #endregion
    #region public methods

    internal virtual void UpdateLicenseInfo(ProductLicenseSpecification productLicenseSpecification) {
      Trace.LogEnter("ProductInfo", "UpdateLicenseInfo");
      productLicenseSpecification.CheckForExactMatchingFeatures(Features, LicenseVersion);

      // Fulfillment id and expiry date are stored before the trust check, so a tampered license
      // still shows its id, while ExpirationDateFormatted shows the mismatch text.
      this.FulfillmentID = productLicenseSpecification.GetFulfillmentId();
      this.ExpirationDate = productLicenseSpecification.GetExpirationDate();

      // Without the TrustTime flag the clock is considered unreliable: the state is forced to
      // Expired, overriding even Activated, and the fulfillment type is ignored.
      if ((productLicenseSpecification.GetTrustFlags() & TrustFlags.TrustTime) == 0) {
        this.State = LicenseState.Expired;
        this.IsTimeTampered = true;
        return;
      }

      // An unrecognised fulfillment type leaves the candidate at NonExisting, which matches no
      // case below, so State stays as it was.
      var stateFromFulfillmentType = LicenseState.NonExisting;
      switch (productLicenseSpecification.GetFulfillmentType()) {
        case FulfillmentTypes.ShortCode:
          stateFromFulfillmentType = LicenseState.Activated;
          this.IsActivatedOffline = true;
          break;
        case FulfillmentTypes.PublisherActivation:
          // Dates are compared by day, so a license expiring today is still current; a finite date
          // means Activated, while MaxValue, an unlimited date, means Demo.
          stateFromFulfillmentType = ExpirationDate < System.DateTime.Now.Date ? LicenseState.Expired
                                      : ExpirationDate != DateTime.MaxValue ? LicenseState.Activated
                                      : LicenseState.Demo;
          break;
        case FulfillmentTypes.Trial:
          stateFromFulfillmentType = ExpirationDate < System.DateTime.Now.Date ? LicenseState.Expired
                                      : LicenseState.Trial;
          break;
      }

      // Merges the candidate into the current state: Activated is never replaced here, and a
      // candidate Activated always wins. Trial replaces only NonExisting or Expired, Demo replaces
      // anything but ActivationPending, and Expired replaces only NonExisting. For example, a
      // current Trial stays Trial when the candidate is Expired. The masked getter is read, so a
      // trial installed with a common demo key counts as NonExisting.
      if (this.State != LicenseState.Activated) {
        switch (stateFromFulfillmentType) {
          case LicenseState.Activated:
            this.State = stateFromFulfillmentType;
            break;
          case LicenseState.Trial:
            if (this.State == LicenseState.NonExisting || this.State == LicenseState.Expired)
              this.State = stateFromFulfillmentType;
            break;
          case LicenseState.Demo:
            if (this.State != LicenseState.ActivationPending)
              this.State = stateFromFulfillmentType;
            break;
          case LicenseState.Expired:
            if (this.State == LicenseState.NonExisting)
              this.State = stateFromFulfillmentType;
            break;
        }
      }
    }

    private void UpdateAvailableCommands() {
      Trace.LogEnter("ProductInfo", "UpdateAvailableCommands");
      // Info is offered in every known state, and Activate in Demo, NonExisting, Trial and
      // Expired. Revoke is offered only when Activated, and entering a code or cancelling only
      // while ActivationPending. An unknown state disables all five.
      switch (this.State) {
        case LicenseState.Activated:
          IsInfoAvailable = true;
          IsActivateAvailable = false;
          IsRevokeAvailable = true;
          IsEnterActivationCodeAvailable = false;
          IsCancelPendingActivationAvailable = false;
          break;
        case LicenseState.Demo:
          IsInfoAvailable = true;
          IsActivateAvailable = true;
          IsRevokeAvailable = false;
          IsEnterActivationCodeAvailable = false;
          IsCancelPendingActivationAvailable = false;
          break;
        case LicenseState.NonExisting:
        case LicenseState.Trial:
        case LicenseState.Expired:
          IsInfoAvailable = true;
          IsActivateAvailable = true;
          IsRevokeAvailable = false;
          IsEnterActivationCodeAvailable = false;
          IsCancelPendingActivationAvailable = false;
          break;
        case LicenseState.ActivationPending:
          IsInfoAvailable = true;
          IsActivateAvailable = false;
          IsRevokeAvailable = false;
          IsEnterActivationCodeAvailable = true;
          IsCancelPendingActivationAvailable = true;
          break;
        default:
          IsInfoAvailable = false;
          IsActivateAvailable = false;
          IsRevokeAvailable = false;
          IsEnterActivationCodeAvailable = false;
          IsCancelPendingActivationAvailable = false;
          break;
      }
    }

    public virtual string GetTextForClipboardCopy() {
      Trace.LogEnter("ProductInfo", "GetTextForClipboardCopy");
      var text = "";
      // Reloads the key from the registry and refetches the pending short code first, so the
      // copied text shows current values rather than cached ones.
      UpdateProductKeyFromRegistry();
      UpdateActivationShortCodeIfNeeded();

      text += string.Format("{0} {1}{2}", Strings.TextProductName, LocalizedName, Environment.NewLine);
      // The state label is the resource named "State" plus the enum name, e.g. StateTrial.
      text += string.Format("{0} {1}{2}", Strings.TextState, Strings.ResourceManager.GetString("State" + State), Environment.NewLine);
      text += string.Format("{0} {1}{2}", Strings.TextExpirationDate, ExpirationDateFormatted, Environment.NewLine);
      text += string.Format("{0} {1}{2}", Strings.TextFulfillmentId, FulfillmentID, Environment.NewLine);
      // ProductKey was just replaced by a new instance, so Key is non-null here, and empty when
      // the registry had no value.
      text += string.Format("{0} {1}{2}", Strings.TextProductKey, this.ProductKey.Key, Environment.NewLine);

      // The short code line is added only when a pending code was fetched.
      if (IsPendingShortCodeValid) {
        text += string.Format("{0} {1}{2}", Strings.TextActivationShortCode, PendingShortCode, Environment.NewLine);
      }

      return text;
    }

    #endregion
    #region private methods
    internal virtual void UpdateProductKeyFromRegistry() {
      Trace.LogEnter("ProductInfo", "UpdateProductKeyFromRegistry");
      string productKeyString = null;

      // SDBI and PDBI read the SR activation key; every other name reads the base activation key.
      // Both are looked up by the two-letter ProductType.
      if (Name == ProductName.SDBI || Name == ProductName.PDBI) {
        productKeyString = NewLicRegistryManager.I.GetProductSpecificSRActivationKey(ProductType);
      }
      else {
        productKeyString = NewLicRegistryManager.I.GetProductSpecificBaseActivationKey(ProductType);
      }

      // A null registry value becomes a ProductKey with an empty Key.
      ProductKey = new ProductKey(productKeyString);
    }

    internal virtual void ResetLicenseInfo() {
      Trace.LogEnter("ProductInfo", "ResetLicenseInfo");
      this.FulfillmentID = "";
      // MinValue makes IsExpired true and RemainingDays negative until real license data arrives.
      this.ExpirationDate = System.DateTime.MinValue;
      this.State = LicenseState.NonExisting;
      this.PendingShortCode = "";
      this.IsTimeTampered = false;
    }

    internal virtual void UpdateActivationShortCodeIfNeeded() {
      Trace.LogEnter("ProductInfo", "UpdateActivationShortCodeIfNeeded");
      // Only a pending activation fetches a code; in other states the previous PendingShortCode is
      // kept. Any exception from the controller clears it, so IsPendingShortCodeValid becomes
      // false instead of the error propagating.
      if (State == LicenseState.ActivationPending) {
        try {
          PendingShortCode = NewLicController.I.GetPendingShortCodeForOfflineActivation(this);
        }
        catch {
          PendingShortCode = "";
        }
      }
    }
    #endregion

    #region operations
    public static bool operator ==(ProductInfo a, ProductInfo b) {
      // Object.Equals is used for the null checks because == here would call this operator again;
      // two nulls are equal, one null is not.
      if (Object.Equals(a, null) && Object.Equals(b, null)) {
        return true;
      }

      // Identity is the product name plus license version; dates, state and key are ignored.
      return
        !Object.Equals(a, null)
        && !Object.Equals(b, null)
        && a.Name == b.Name
        && a.LicenseVersion == b.LicenseVersion;
    }

    public static bool operator !=(ProductInfo a, ProductInfo b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      // The as cast turns any non-ProductInfo argument into null, which compares unequal because
      // this is non-null.
      return this == obj as ProductInfo;
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
    #endregion
  }
}
