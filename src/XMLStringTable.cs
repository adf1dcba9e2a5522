using System.Xml;

/// <summary>
/// Dialogue lines from "dialog.xml" in the working directory:
/// &lt;dialog&gt;&lt;entry tag="..."&gt;&lt;line&gt;...&lt;/line&gt;...&lt;/entry&gt;&lt;/dialog&gt;.
/// </summary>
public class XMLStringTable {
	/// <summary>
	/// The line at index (from 0) of the entry tag; empty when there is none.
	/// </summary>
	public static string getLine(string tag, int index){
		XmlDocument doc = new XmlDocument();
		doc.Load("dialog.xml");
		foreach(XmlElement entry in doc.DocumentElement.GetElementsByTagName("entry")){
			if(entry.GetAttribute("tag") == tag){
				XmlNodeList lines = entry.GetElementsByTagName("line");
				if(index >= 0 && index < lines.Count){
					return lines[index].InnerText;
				}
			}
		}
		return string.Empty;
	}
}
