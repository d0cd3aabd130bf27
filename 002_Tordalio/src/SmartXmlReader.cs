/*
 * Walks an XML stream with XmlReader and reports each element, attribute and text node to handlers
 * chosen by the element's path from the root. Each step in the path is the int value of a T
 * identifier from GetKnownIdentifier, or -1 for an unknown name. Subclasses override the virtual
 * hooks or register delegates in the three dictionaries, keyed by arrays built with MakePath, and
 * then call Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Tordalio
{
	public class SmartXmlReader<T> where T: struct
	{
		protected delegate void XmlText (string text);
		protected delegate void XmlAttribute(string attr, string text);
		protected delegate void XmlNodeEvent(bool begin);

		/// <summary>
		/// Keys are int arrays, which compare by reference, so every lookup scans all entries with
		/// Compare instead of using the dictionary's hashing.
		/// </summary>
		protected Dictionary<int[], XmlAttribute> AttributeElements = new Dictionary<int[], XmlAttribute>();
		protected Dictionary<int[], XmlText> TextElements = new Dictionary<int[], XmlText>();
		protected Dictionary<int[], XmlNodeEvent> NodeEvents = new Dictionary<int[], XmlNodeEvent>();

		/// <summary>
		/// Two paths match only when they have the same length and the same id at every position,
		/// so [1,4] does not match the deeper path [1,4,2].
		/// </summary>
		private bool Compare(int[] left, List<int> right)
		{
			bool result = true;
			
			if(left.Length != right.Count)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < left.Length; ++i)
				{
					if (right[i] != left[i])
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Only the first matching handler found during enumeration is called; any other handler
		/// registered for an equal path is skipped.
		/// </summary>
		protected virtual void BeginXmlElement(List<int> path)
		{
			foreach (KeyValuePair<int[], XmlNodeEvent> kvp in NodeEvents)
			{
				if (Compare(kvp.Key, path))
				{
					kvp.Value(true);
					break;
				}
			}
		}


		protected virtual void EndXmlElement(List<int> path)
		{
			foreach (KeyValuePair<int[], XmlNodeEvent> kvp in NodeEvents)
			{
				if (Compare(kvp.Key, path))
				{
					kvp.Value(false);
					break;
				}
			}
		}

		protected virtual void NodeAttribute(List<int> path, string name, string value)
		{
		}

		protected virtual void NodeText(List<int> path, string text)
		{      
		}

		protected XmlNodeEvent FindNodeEvent(List<int> path)
		{
			XmlNodeEvent result = null;

			foreach (KeyValuePair<int[], XmlNodeEvent> kvp in NodeEvents)
			{
				if (Compare(kvp.Key, path))
				{
					result = kvp.Value;
					break;
				}
			}

			return result;
		}


		protected XmlText FindTextElement(List<int> path)
		{
			XmlText result = null;

			foreach (KeyValuePair<int[], XmlText> kvp in TextElements)
			{
				if (Compare(kvp.Key, path))
				{
					result = kvp.Value;
					break;
				}
			}

			return result;
		}

		protected XmlAttribute FindAtributeElement(List<int> path)
		{
			XmlAttribute result = null;

			foreach (KeyValuePair<int[], XmlAttribute> kvp in AttributeElements)
			{
				if (Compare(kvp.Key, path))
				{
					result = kvp.Value;
					break;
				}
			}

			return result;
		}

		protected virtual Dictionary<string, T> GetKnownIdentifier()
		{
			return new Dictionary<string, T>();
		}

		protected virtual void Read(Stream xmlStream)
		{
			XmlReader reader = XmlReader.Create(xmlStream);
			Dictionary<string, T> knownIDs = GetKnownIdentifier();

			// Stack of ids for the open elements; the last entry is the current element.
			List<int> path = new List<int>();

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						{
							bool empty = reader.IsEmptyElement;

							// Unknown names still push -1, so the depth stays right and the pop in
							// EndElement removes the correct entry.
							if (!knownIDs.ContainsKey(reader.Name))
							{
								path.Add(-1);
							}
							else
							{
								int elm = (int)Convert.ChangeType(knownIDs[reader.Name], typeof(int));
								path.Add(elm);
							}

							BeginXmlElement(path);

							if (reader.HasAttributes)
							{
								// The handler is looked up once per element. Every attribute goes
								// to the NodeAttribute hook and, if a handler is registered, to
								// that handler with its name and value.
								XmlAttribute atrElm = FindAtributeElement(path);

								bool res = reader.MoveToFirstAttribute();
								while(res)
								{
									NodeAttribute(path, reader.Name, reader.Value);

									if (atrElm != null)
									{
										atrElm(reader.Name, reader.Value);
									}

									res = reader.MoveToNextAttribute();
								}
							}

							if (empty)
							{
								// XmlReader reports no EndElement for a self-closing element such
								// as <a/>, so the end handling runs here to fire the end event and
								// pop the path.
								goto case XmlNodeType.EndElement;
							}
						}
						break;

					case XmlNodeType.Text:
						{
							// Text belongs to the element on top of the stack, so handlers see the
							// path of the enclosing element.
							NodeText(path, reader.Value);

							XmlText txtElm = FindTextElement(path);
							if (txtElm != null)
							{
								txtElm(reader.Value);
							}
						}
						break;

					case XmlNodeType.EndElement:
					{
						EndXmlElement(path);          
						
						path.RemoveAt(path.Count - 1);
					}
					break;

					case XmlNodeType.Attribute:
						break;

					default: break;
				}
			}
		}

		/// <summary>
		/// Converts identifiers to ints the same way Read does. For example, ids with values 1 and
		/// 4 give [1,4], which matches an element with id 4 directly inside one with id 1.
		/// </summary>
		protected int[] MakePath(params T[] parts)
		{
			int[] res = new int[parts.Length];

			for(int i = 0; i < parts.Length; ++i)
			{
				res[i] = (int)Convert.ChangeType(parts[i], typeof(int));
			}

			return res;
		}
	}
}
