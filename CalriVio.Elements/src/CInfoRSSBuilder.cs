/*
 * Element builder for the RSS element: the descriptor carries the localized display name, reused
 * as the element name, and the ucRSS type name, and both Build overloads create a new ucRSS.
 */
using System;
using System.Text;

using CalriVio.Model;
using CalriVio.Elements.Factory;
using CalriVio.Services;

namespace CalriVio.Elements
{
  public class CInfoRSSBuilder : CInfoElementBuilder
  {
    public override CInfoElementDescriptor ElementDescription
    {
      get
      {
        CInfoElementDescriptor ElementDescriptor = new CInfoElementDescriptor();
        ElementDescriptor.DisplayName = cydeNex.Language.GetString("STR_ELEMENT_RSS");
        ElementDescriptor.ElementName = ElementDescriptor.DisplayName;
        ElementDescriptor.Type = typeof(ucRSS).Name;

        return ElementDescriptor;
      }
    }

    protected override IInfoElement Build()
    {
      return new ucRSS();
    }

    /// <summary>
    /// constructorValues is not read, so this returns the same default ucRSS as Build().
    /// </summary>
    protected override IInfoElement Build(object[] constructorValues)
    {
      return new ucRSS();
    }
  }
}
