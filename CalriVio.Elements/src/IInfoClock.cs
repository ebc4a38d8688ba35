/*
 * Defines the clock element's property contract and a type-description pair that trims what
 * TypeDescriptor reports for a ucClock. ClockElementTypeDescriptorProvider wraps ucClock's default
 * provider and returns a ClockElementTypeDescriptor for each request. That descriptor collects the
 * property names declared on IInfoBaseModel, IInfoElement and IInfoClock, then filters the
 * instance's full property list down to those names.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.ComponentModel;

using CalriVio.Model;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    #region IInfoClock Interface

    public interface IInfoClock : IInfoElement
    {
        #region Properties

        [Browsable(true),
        CategoryAttribute("INFO_CLOCK_APPEARANCE_CATEGORY"),
        DescriptionAttribute("INFO_CLOCK_FONT_DESCRIPTION"),
        DisplayNameAttribute("INFO_CLOCK_FONT_DISPLAY_NAME")]
        Font ElementFont { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_CLOCK_APPEARANCE_CATEGORY"),
        DescriptionAttribute("INFO_CLOCK_FORECOLOR_DESCRIPTION"),
        DisplayNameAttribute("INFO_CLOCK_FORECOLOR_DISPLAY_NAME")]
        Color ElementForeColor { get; set; }

        [Browsable(true),
        CategoryAttribute("INFO_CLOCK_OPTIONS_CATEGORY"),
        DescriptionAttribute("INFO_CLOCK_SHOW_DATE_DESCRIPTION"),
        DisplayNameAttribute("INFO_CLOCK_SHOW_DATE_DISPLAY_NAME")]
        Boolean ShowDate { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_CLOCK_OPTIONS_CATEGORY"),
        DescriptionAttribute("INFO_CLOCK_SHOW_TIME_DESCRIPTION"),
        DisplayNameAttribute("INFO_CLOCK_SHOW_TIME_DISPLAY_NAME")]
        Boolean ShowTime { get; set; }

        [Browsable(true),
        CategoryAttribute("INFO_CLOCK_OPTIONS_CATEGORY"),
        DescriptionAttribute("INFO_CLOCK_TYPE_DESCRIPTION"),
        DisplayNameAttribute("INFO_CLOCK_TYPE_DISPLAY_NAME")]
        ClockTypeEnum ClockType { get; set; }

        /// <summary>
        /// This is the only member of the interface without Browsable, category or display-name
        /// attributes.
        /// </summary>
        AnalogClock.AnalogClock Clock { get; set; }
        
        #endregion
    }

    #endregion

    /// <summary>
    /// The base provider is taken from ucClock's type at construction, so the descriptors it
    /// returns still draw their property data from ucClock's normal description.
    /// </summary>
    public class ClockElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        #region Constructor
        public ClockElementTypeDescriptorProvider()
            : base(TypeDescriptor.GetProvider(typeof(ucClock)))
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// A new descriptor, and with it a fresh name scan of the three interfaces, is created on
        /// every call.
        /// </summary>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor parent = base.GetTypeDescriptor(objectType, instance);
            return new ClockElementTypeDescriptor(parent);
        }
        #endregion
    }

    public class ClockElementTypeDescriptor : CustomTypeDescriptor
    {
        #region Fields
        /// <summary>
        /// Holds names only. Duplicates from overlapping interfaces are harmless because the list
        /// is only used with Contains.
        /// </summary>
        protected List<String> m_ShowProperties;
        #endregion

        #region Constructor
        public ClockElementTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();
            // Each interface is read on its own because an interface type's properties include
            // only the members that interface declares, not those of the interfaces it extends.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor property in properties)
            {
                m_ShowProperties.Add(property.Name);
            }

            properties = TypeDescriptor.GetProperties(typeof(IInfoElement));
            foreach (PropertyDescriptor property in properties)
            {
                m_ShowProperties.Add(property.Name);
            }

            properties = TypeDescriptor.GetProperties(typeof(IInfoClock));
            foreach (PropertyDescriptor property in properties)
            {
                m_ShowProperties.Add(property.Name);
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Matching is by name alone: any property of the instance whose name equals one on the
        /// three interfaces is kept, and all others are dropped. The base call applies the
        /// attribute filter first, and the kept properties stay in base order.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection oPropertyDescriptorCollection = base.GetProperties(attributes);
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
            foreach(PropertyDescriptor p in oPropertyDescriptorCollection)
            {
                if (m_ShowProperties.Contains(p.Name))
                {
                    result.Add(p);
                }
            }

            return result;
        } 
        #endregion
    }
}
