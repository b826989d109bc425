/*
 * Parses XML text and reads child values by XPath name. Malformed text gives null, and a missing
 * node gives the supplied default; GetInt also gives the default for text that is not an integer.
 */
using System.Xml;

/// <summary>
/// XML 读取
/// </summary>
public static class XMLManager
{
    public static XmlNode GetRootNode(string xml)
    {
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.LoadXml(xml);
        }
        catch (XmlException)
        {
            return null;
        }
        return doc.DocumentElement;
    }

    public static string GetStr(XmlNode node, string name, string defaultValue)
    {
        XmlNode child = node.SelectSingleNode(name);
        return child == null ? defaultValue : child.InnerText;
    }

    public static int GetInt(XmlNode node, string name, int defaultValue)
    {
        int value;
        if (int.TryParse(GetStr(node, name, string.Empty), out value))
        {
            return value;
        }
        return defaultValue;
    }
}
