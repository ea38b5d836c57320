/*
 * Holds the metadata of one object namespace as an array of attribute slots. Each slot holds a
 * default, a value computed once, or a TRule kept for later evaluation with caller parameters. Set
 * fills the slots from TMetadataData defaults and the rule repository, and links the instance
 * under its parent, which it finds by namespace through TMetadataManager; an instance with no
 * parent is a physical device. Eval and Evaluate answer attribute requests from those slots, and
 * the typed properties wrap Evaluate, turning a null result into TAttributeMissingException.
 * Children registered by AddChild form the tree that Properties, Exceptions and
 * GetChildrenWithRule walk.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TOPBase;
using Attrib = TMetadata.TMetadataRequest.Attrib;

namespace TMetadata
{
  public sealed class TBACnetMetadata : TMetadataBase
  {
    /// <summary>
    /// Stays null until AddChild first runs. GetChildrenWithRule, Properties and PropertyCount
    /// treat null as no children, but ChildCount and GetChild read it directly and so need at least
    /// one child to have been added.
    /// </summary>
    private List<TBACnetMetadata> m_listChild;
    /// <summary>
    /// Set from whether a parent namespace was given; it decides which device-only or non-device
    /// attribute slots Set fills and which ones Eval answers.
    /// </summary>
    private bool m_bPhysicalDevice;
    private string m_sParent;
    private string m_sNamespace;
    /// <summary>
    /// One slot per Attrib value, indexed by (int)Attrib; null until Set runs, and once the array
    /// exists every later Set call is refused.
    /// </summary>
    private object[] m_values;

    /// <summary>
    /// Must be the first call on an instance. For a non-physical instance it adds this instance to
    /// its parent's children before any slot is filled, so a later failure still leaves the child
    /// registered.
    /// </summary>
    public TStatus Set(string ns, string parent)
    {
      // Set runs at most once per instance: once the slots exist, a second call returns
      // InvalidParameter and changes nothing.
      if (m_values != null)
        return TStatus.InvalidParameter;

      try
      {
        m_sNamespace = ns;
        m_sParent = parent;
        PhysicalDevice = (parent == null);

        if (!PhysicalDevice)
        {
          IMetadata ret;

          // The parent must already be registered with TMetadataManager under its namespace;
          // otherwise Set returns Fail with m_values still null.
          TStatus status = TMetadataManager.Get(m_sParent, out ret);
          if (status == TStatus.OK)
            ((TBACnetMetadata)ret as TBACnetMetadata).AddChild(this);
          else
            return TStatus.Fail;
        }

        Attrib nAttrib;
        TRule rule = null;
        bool bDevice = false;
        // The defaults array decides how many slots exist; any attribute skipped below keeps its
        // default.
        TMetadataData.GetDefaults(out m_values);
        for (int n = 0; n < m_values.Length; n += 1) 
        {
          nAttrib = (Attrib)n;
          bDevice = TMetadataData.IsDeviceAttrib(nAttrib);

          // A slot is taken when its attribute is common, or device-only on a physical device, or
          // non-device on a child. Example: a device-only attribute on an instance with a parent
          // is skipped and keeps its default. Eval applies the same test.
          if (!TMetadataData.IsCommonAttrib(nAttrib) && !(PhysicalDevice && bDevice) && !(!PhysicalDevice && ! bDevice))
            continue;

          // Rules are looked up by namespace and attribute name; when there is no rule the default
          // stays.
          rule = TMetadataData.RuleRepository.Get(ns, nAttrib.ToString());

          if (rule == null)
            continue;

          // A rule needing neither parameters nor references is evaluated once here and its result
          // cached in the slot; any other rule is stored itself so that Eval can run it for each
          // request.
          if (!rule.HasParameters && !rule.HasReferences) // full result rule
          {
            // On failure m_values is already allocated and partly filled, so the instance cannot
            // be Set again.
            if (rule.Result(out m_values[n], (Hashtable)null) != TStatus.OK)
            {
              TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TBACnetMetadata.Set()", nAttrib.ToString() + " rule result failed"));
              return TStatus.Fail;
            }
          }
          else  // partial result rule
          {
            m_values[n] = rule;
          }
        }

        return TStatus.OK;
      }
      catch {}
        
      return TStatus.Fail;
    }

    // This is similar to the rule results, except it can 
    // handle published constants.  Just use the value held in the cache.
    public TStatus Eval(ref TMetadataRequest req)
    {
      // Starts as Fail so that an early return or a caught exception, such as an index past the
      // slots or slots not yet set, reports Fail.
      TStatus status = TStatus.Fail;

      if (req == null)
        return status;

      try
      {
        if (req.Request == Attrib.Unknown)
          return status;

        // Without a rule reference the attribute must pass the same common/device filter as Set;
        // with a reference, that filter is not applied.
        if (req.RuleReference == null)
        {
          bool bDevice = TMetadataData.IsDeviceAttrib(req.Request);

          // physical devices are supposed to have access to all attributes
          if (TMetadataData.IsCommonAttrib(req.Request) || (PhysicalDevice && bDevice) || (!PhysicalDevice && !bDevice))
          {
            // The slot is exposed on req.Rule. A TRule is run with req.Parameters, while a cached
            // value or default is returned as is with OK.
            req.Rule = m_values[(int)req.Request];
            if (Utility.IsRuleType(req.Rule))
            {
              object obj = null;
              status = (req.Rule as TRule).Result(out obj, req.Parameters);
              req.Value = obj;
            }
            else
            {
              req.Value = req.Rule;
              status = TStatus.OK;
            }
          }
          else
          {
            // Unsupported is the one failure that Evaluate turns into a null result instead of an
            // exception.
            req.Value = null;
            status = TStatus.Unsupported;
          }
        }
        else
        {
          // A reference lookup needs the slot to still hold a rule. A cached value gives
          // UnsupportedFormat, and a rule with no such reference gives ElementNotFound.
          req.Rule = m_values[(int)req.Request];
          if (Utility.IsRuleType(req.Rule))
          {
            object result = (req.Rule as TRule).GetReferenceValue(req.RuleReference);
            if (result != null)
            {
              req.Value = result;
              return TStatus.OK;
            }
            else
              return TStatus.ElementNotFound;
          }
          else
          {
            req.Value = null;
            status = TStatus.UnsupportedFormat;
          }
        }
      }
      catch {}

      return status;
    }

    public override object GetValue(Attrib n)
    {
      if (m_values == null)
        return null;

      return m_values[(int)n];
    }

    public object[] GetValues()
    {
      return m_values;
    }

    public string ParentNamespace
    {
      get
      {
        return m_sParent;
      }
    }

    public override string Namespace
    {
      get
      {
        return m_sNamespace;
      }
    }

    public TStatus GetDataTypeDef(out TDataTypeDef dtd)
    {
      dtd = null;
      // Slot 36 is read directly rather than through Eval, and must hold a boxed int index into
      // TMetadataData.DataTypes; null or -1 gives ElementNotFound.
      object obj = m_values == null ? null : m_values[36];

      if (obj != null)
      {
        int dt = (int)obj;
        if (dt != -1)
        {
          dtd = TMetadataData.DataTypes[dt];
          return TStatus.OK;
        }
      }

      return TStatus.ElementNotFound;
    }

    public Dictionary<string, TOPBase.TRule> Rules
    {
      get
      {
        return TMetadataData.RuleRepository.GetRules(m_sNamespace);
      }
    }

    public int ChildCount
    {
      get
      {
        return m_listChild.Count;
      }
    }

    public TBACnetMetadata GetChild(int idx)
    {
      // Only the upper bound is checked: an index past the end gives null, while a negative index
      // throws from the list.
      if (idx >= m_listChild.Count)
        return null;

      return m_listChild[idx];
    }

    public ICollection<TBACnetMetadata> Exceptions
    {
      get
      {
        return GetChildrenWithRule(Attrib.IsException);
      }
    }

    /// <summary>
    /// Builds a new list of the non-null children whose slot for nAttrib holds a rule rather than a
    /// cached value; with no children the list is empty. Exceptions calls it with IsException.
    /// </summary>
    public ICollection<TBACnetMetadata> GetChildrenWithRule(Attrib nAttrib)
    {  
      List<TBACnetMetadata> exceptions = new List<TBACnetMetadata>();
      foreach (TBACnetMetadata child in m_listChild ?? new List<TBACnetMetadata>())
      {
        if (child != null)
        {
          if (child.IsRuleType(nAttrib))
            exceptions.Add(child);
        }
      }
      
      return exceptions;
    }

    public bool IsRuleType(Attrib nAttrib)
    {
      // Reads the slot directly, so it needs Set to have run.
      return Utility.IsRuleType(m_values[(int)nAttrib]);
    }

    public IList<TBACnetMetadata> ChildList               
    {
      get
      {
        return m_listChild;
      }
    }

    public void AddChild(TBACnetMetadata child)
    {
      if (m_listChild == null)
        m_listChild = new List<TBACnetMetadata>();

      m_listChild.Add(child);
    }

    public TStatus GetParmList(Attrib attrib, out List<string> listVars)
    {
      listVars = null;
      // Only rule slots can name parameters; a cached value or a null slot returns OK with a null
      // list.
      if (m_values[(int)attrib] != null && Utility.IsRuleType(m_values[(int)attrib]))
      {
        return (m_values[(int)attrib] as TRule).GetParameters(out listVars);
      }

      // no vars determined from an unbound value
      return TStatus.OK;
    }

    /// <summary>
    /// Merges the parameter names of the first 59 slots without duplicates, in first-seen order.
    /// Example: slots naming {a, b} and {b, c} give {a, b, c}. No names at all gives
    /// ElementNotFound; a failing rule or an exception gives Fail.
    /// </summary>
    public TStatus GetParmList(out List<string> listVars)
    {
      listVars = null;
      try
      {
        int length = 59;

        for (int n = 0; n < length; n += 1)
        {
          List<string> listParms = null;
          if (GetParmList((Attrib)n, out listParms) != TStatus.OK)
            return TStatus.Fail;

          if (listParms == null || listParms.Count == 0)
            continue;

          if (listVars == null)
            listVars = new List<string>();

          foreach (string parm in listParms)
          {
            if (!listVars.Contains(parm))
              listVars.Add(parm);
          }
        }

        return (listVars != null && listVars.Count > 0) ? TStatus.OK : TStatus.ElementNotFound;
      }
      catch { }

      return TStatus.Fail;
    }

    /// <summary>
    /// The FamilyType attribute is evaluated with the caller's parameters, and its value is used as
    /// an int key into the family manager; fp stays null if evaluation fails.
    /// </summary>
    public override Profile GetFamilyDef(Hashtable htParms)
    {
      Profile fp = null;

      TMetadataRequest req = new TMetadataRequest(Attrib.FamilyType, htParms);
      if (this.Eval(ref req) == TStatus.OK)
      {
        TMetadataData.FamilyManager.Get((int)req.Value, out fp);
      }

      return fp;
    }

    public override object Value
    {
      get
      {
        return this.Evaluate(Attrib.Value, null);
      }
    }

    public override bool IsArray
    {
      get
      {
        // The typed properties below share this pattern. Evaluate returns null for an attribute
        // filtered out as Unsupported, which becomes TAttributeMissingException here; other
        // failures already throw NotImplementedException inside Evaluate. The cast assumes the
        // stored or computed value has the matching type.
        object ret = this.Evaluate(Attrib.IsArray, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }
    
    public override int BundleLimit
    {
      get
      {
        object ret = this.Evaluate(Attrib.BundleLimit, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool IsList
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsList, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsUCMResident
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsUCMResident, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override int PropertySegment
    {
      get
      {
        object ret = this.Evaluate(Attrib.PropertySegment, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool IsReadable
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsReadable, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsWritable
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsWritable, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override int RefreshFrequency
    {
      get
      {
        object ret = this.Evaluate(Attrib.RefreshFrequency, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }
    
    public override TFamilyType FamilyType
    {
      get
      {
        object ret = this.Evaluate(Attrib.FamilyType, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (TFamilyType)ret;
      }
    }

    public override bool IsUCM
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsUCM, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }
    
    public override int LinkType
    {
      get
      {
        object ret = this.Evaluate(Attrib.LinkType, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool IsDevice
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsDevice, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsValid
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsValid, null);
        if (ret == null)
          throw new TAttributeMissingException();

        // IsValid is held as a string; only the exact text "true" gives true, so "True" gives
        // false, and a non-string value throws on the cast.
        return ("true" == (string)ret);
      }
    }

    public override bool HasExceptionRule
    {
      get
      {
        // Checks the kind of slot without evaluating it: true only when the IsException slot holds
        // a rule, false for a cached result or before Set.
        return this.GetValue(Attrib.IsException) is TRule;
      }
    }

    // This method assumes the is value has a derived type that can be cast as a
    // Hashtable or must be cast to a hash table.  Where key == PropertyId and 
    // value == object.
    public override bool IsException(object param) 
    {
      // A Hashtable is passed through as the parameter set. Any other non-null value is wrapped in
      // a one-entry table keyed by this instance's PropertyId, which is itself evaluated and can
      // throw. Null stays null.
      Hashtable parms = param as Hashtable;
      if (parms == null && param != null)
      {
        parms = new Hashtable(1);
        parms.Add(this.PropertyId, param);
      }

      object ret = this.Evaluate(Attrib.IsException, parms);
      if(ret == null)
        throw new TAttributeMissingException();

      return (bool)ret;
    }
    
    public override int Dimension
    {
      get
      {
        object ret = this.Evaluate(Attrib.Dimension, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    } 

    public override TEquipmentType EquipmentType
    {
      get
      {
        object ret = this.Evaluate(Attrib.EquipmentType, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (TEquipmentType)ret;
      }
    }

    public override bool HasCommunicationState
    {
      get
      {
        object ret = this.Evaluate(Attrib.HasCommunicationState, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override int CommunicationStateId
    {
      get
      {
        object ret = this.Evaluate(Attrib.CommunicationStateId, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool IsFragile
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsFragile, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override string FormatMask
    {
      get
      {
        object ret = this.Evaluate(Attrib.FormatMask, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return ret as string;
      }
    }

    public override object ElementsUsed
    {
      get
      {
        // Unlike its neighbours, this property returns a null result instead of throwing.
        object ret = this.Evaluate(Attrib.ElementsUsed, null);
        return ret;
      }
    }   

    public override bool IsTrend
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsTrend, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;

      }
    }

    public override bool IsSubsystem
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsSubsystem, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsLighting
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsLighting, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsHVAC
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsHVAC, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool CanSetAnalog
    {
      get
      {
        object ret = this.Evaluate(Attrib.CanSetAnalog, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }
    
    public override int ObjectType
    {
      get
      {
        object ret = this.Evaluate(Attrib.ObjectType, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    } 
   
    public override string ObjectVersion
    {
      get
      {
        object ret = this.Evaluate(Attrib.ObjectVersion, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return ret as string;
      }
    }

    public override string FileType
    {
      get
      {
        object ret = this.Evaluate(Attrib.FileType, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return ret as string;
      }
    }
    
    public override string ObjectName
    {
      get
      {
        object ret = this.Evaluate(Attrib.ObjectName, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return ret as string;
      }
    }

    private string GetName()
    {
      object ret = this.Evaluate(Attrib.Name, null);
      if (ret == null)
        throw new TAttributeMissingException();

      return ret as string;
    }

    public override string Name
    {
      get
      {
        // The getter always evaluates the Name attribute, so it does not return what the setter
        // passes to base.Name.
        return GetName();
      }
      set
      {
        base.Name = value;
      }
    }

    public override bool IsSchedule
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsSchedule, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsBuildingControlPanel
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsBuildingControlPanel, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool ForceElementSplit
    {
      get
      {
        object ret = this.Evaluate(Attrib.ForceElementSplit, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsCommandable
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsCommandable, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override string PropertyId
    {
      get
      {
        object ret = this.Evaluate(Attrib.PropertyId, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return ret as string;
      }
    }

    public override int DataType
    {
      get
      {
        object ret = this.Evaluate(Attrib.DataType, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool HasIsolatedIO
    {
      get
      {
        object ret = this.Evaluate(Attrib.HasIsolatedIO, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override int ArrayLength
    {
      get
      {
        object ret = this.Evaluate(Attrib.ArrayLength, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool IsPropertyTESUIConfigurable
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsPropertyTESUIConfigurable, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsPropertyReadOnDiscovery
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsPropertyReadOnDiscovery, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsVolatile
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsVolatile, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsFalsePositive
    {
      get
      {
        object ret = this.Evaluate(Attrib.IsFalsePositive, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override bool IsVirtual
    {
      get
      {
        // Any VirtualType of zero or more counts as virtual; a missing VirtualType throws here as
        // well.
        return (this.VirtualType >= 0);
      }
    }

    public override int VirtualType
    {
      get
      {
        object ret = this.Evaluate(Attrib.VirtualType, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (int)ret;
      }
    }

    public override bool UploadLimitValues
    {
      get
      {
        object ret = this.Evaluate(Attrib.UploadLimitValues, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return (bool)ret;
      }
    }

    public override object ProtocolDataType
    {
      get
      {
        object ret = this.Evaluate(Attrib.ProtocolDataType, null);
        if(ret == null)
          throw new TAttributeMissingException();

        return ret;
      }
    }

    /// <summary>
    /// Changing it after Set changes which slots Eval answers but not which slots Set filled, so
    /// newly allowed slots return their defaults.
    /// </summary>
    public bool PhysicalDevice
    {
      get
      {
        return m_bPhysicalDevice;
      }
      set
      {
        m_bPhysicalDevice = value;
      }
    }

    public override IList<string> GetParmList(Attrib attribute)
    {
      List<string> list;
      // The status is dropped: a failing rule and a slot without a rule both give a null list.
      GetParmList(attribute, out list);
      return list;
    }

    public override ICollection<IMetadata> Properties
    {
      get 
      {
        // Returns a new list on each call, so changes to it do not affect the children; with no
        // children it is empty.
        List<IMetadata> olist = new List<IMetadata>();
        foreach (TBACnetMetadata child in this.ChildList ?? new List<TBACnetMetadata>())
        {
          olist.Add(child as IMetadata);
        }

        return olist;
      }
    }

    public override int PropertyCount
    {
      // Guards against the null child list, which ChildCount does not check.
      get { return m_listChild == null ? 0 : ChildCount; }
    }

    /// <summary>
    /// Maps the Eval status to a result. Example: a device-only attribute asked of an instance with
    /// a parent gives Unsupported and so null. Fail, ElementNotFound or UnsupportedFormat throw
    /// NotImplementedException, with the attribute name appended to the resource message.
    /// </summary>
    public override Object Evaluate(Attrib attribute, Hashtable parms)
    {
      object result = null;

      TMetadataRequest request = new TMetadataRequest(attribute, parms);
      TStatus status = Eval(ref request);
      if (status == TStatus.OK)
      {
        result = request.Value;
      }
      else if (status != TStatus.Unsupported)
      {
        throw new NotImplementedException(Resource.AttributeUnsupported + attribute.ToString());
      }

      return result;
    }

    public override bool HasRule(Attrib ruleType)
    {
      // Like HasExceptionRule, this tests whether the slot holds a rule without evaluating it; a
      // slot that has not been set gives false.
      return this.GetValue(ruleType) is TRule;
    }

    public override bool RequiresCommState
    {
      get
      {
        object ret = this.Evaluate(Attrib.RequiresCommState, null);
        if (ret == null)
          throw new TAttributeMissingException();

        return (bool) ret;
      }
    }
  }
}
