/*
 * Limits the properties that TypeDescriptor consumers see on ucRSS to those named by
 * IInfoBaseModel, IInfoElement and IInfoRSS. The provider is attached to ucRSS by attribute and
 * wraps the default descriptor in RSSElementTypeDescriptor. That descriptor collects the allowed
 * names once, when it is constructed, and then filters by name on every GetProperties call.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using CalriVio.Model;

namespace CalriVio.Elements
{
  public class RSSElementTypeDescriptorProvider : TypeDescriptionProvider
  {
    public RSSElementTypeDescriptorProvider()
      : base(TypeDescriptor.GetProvider(typeof(ucRSS)))
    {
    }

    /// <summary>
    /// Every descriptor request gets a new filtering wrapper, so the name list is rebuilt for each
    /// request.
    /// </summary>
    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
      ICustomTypeDescriptor descriptor = base.GetTypeDescriptor(objectType, instance);
      return new RSSElementTypeDescriptor(descriptor);
    }

  }

  public class RSSElementTypeDescriptor : CustomTypeDescriptor
  {
    #region Fields
    /// <summary>
    /// Property names to keep. A name declared by more than one of the interfaces is added twice,
    /// which does not affect the Contains check.
    /// </summary>
    protected List<string> m_ShowProperties;
    #endregion

    #region Constructors
    public RSSElementTypeDescriptor(ICustomTypeDescriptor parent)
      : base(parent)
    {
      m_ShowProperties = new List<string>();

      PropertyDescriptorCollection BaseProps = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
      foreach (PropertyDescriptor p in BaseProps)
      {
        m_ShowProperties.Add(p.Name);
      }

      PropertyDescriptorCollection ElementProps = TypeDescriptor.GetProperties(typeof(IInfoElement));
      foreach (PropertyDescriptor p in ElementProps)
      {
        m_ShowProperties.Add(p.Name);
      }

      PropertyDescriptorCollection RSSProps = TypeDescriptor.GetProperties(typeof(IInfoRSS));
      foreach (PropertyDescriptor p in RSSProps)
      {
        m_ShowProperties.Add(p.Name);
      }
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Matching is by name only, so any property of the object whose name equals an interface
    /// property name passes, whichever type declares it. Properties keep the order of the base
    /// collection, and an object with no matching names yields an empty collection.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection OrgProperties = base.GetProperties(attributes);
      PropertyDescriptorCollection FilteredProperties = new PropertyDescriptorCollection(null);

      foreach (PropertyDescriptor p in OrgProperties)
      {
        if (m_ShowProperties.Contains(p.Name))
        {
          FilteredProperties.Add(p);
        }
      }

      return FilteredProperties;
    }

    #endregion
  }
}
