// JsonFx stand-in (small): only the JsonIgnore attribute that SaleActivity.isNonCosum carries.
// The game parses its JSON through JsonManager, so nothing here reads it.
using System;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
    }
}
