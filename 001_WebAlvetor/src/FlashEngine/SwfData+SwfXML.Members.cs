using System.Xml;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

partial class SwfData
{
	public partial class SwfXML
	{
		SwfData __onLoad = Undefined.Instance;
		SwfData __onData = Undefined.Instance;

		internal sealed partial class SwfXMLPrototype
		{
			// The document members of the XML prototype; each works on the XML object it is called
			// on, and reads as undefined on any other object.

			static SwfData _status_Get(SwfContext context, ref CallArgs args)
			{
				return args.Object is SwfXML xml ? context.Push((int)xml.__status) : context.PushUndefined();
			}

			static SwfData _loaded_Get(SwfContext context, ref CallArgs args)
			{
				return args.Object is SwfXML xml ? context.Push(xml.__loaded) : context.PushUndefined();
			}

			static SwfData _xmlDecl_Get(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is SwfXML xml))
					return context.PushUndefined();
				return xml.__xmlDecl == null ? context.PushUndefined() : context.Push(xml.__xmlDecl);
			}

			static SwfData _xmlDecl_Set(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is SwfXML xml) || args.Length <= 0)
					return context.PushUndefined();
				SwfData error = args.Get(context, 0, out SwfData value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				string text = null;
				if (value != Undefined.Instance && (error = value._ToString(context, out text)) != null)
					return context.PushUndefinedIfSilent(error);
				xml.__xmlDecl = text;
				return context.PushUndefined();
			}

			static SwfData _onLoad_Get(SwfContext context, ref CallArgs args)
			{
				return args.Object is SwfXML xml ? context.Push(xml.__onLoad) : context.PushUndefined();
			}

			static SwfData _onLoad_Set(SwfContext context, ref CallArgs args)
			{
				if (args.Object is SwfXML xml && args.Length > 0)
				{
					SwfData error = args.Get(context, 0, out xml.__onLoad);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
				}
				return context.PushUndefined();
			}

			static SwfData _onData_Get(SwfContext context, ref CallArgs args)
			{
				return args.Object is SwfXML xml ? context.Push(xml.__onData) : context.PushUndefined();
			}

			static SwfData _onData_Set(SwfContext context, ref CallArgs args)
			{
				if (args.Object is SwfXML xml && args.Length > 0)
				{
					SwfData error = args.Get(context, 0, out xml.__onData);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
				}
				return context.PushUndefined();
			}

			/// <summary>
			/// A movie is rendered offline, so nothing is loaded from or sent to a URL: load, send
			/// and sendAndLoad report false and leave the document as it is.
			/// </summary>
			static SwfData __load(SwfContext context, ref CallArgs args)
			{
				return context.Push(false);
			}

			static SwfData __send(SwfContext context, ref CallArgs args)
			{
				return context.Push(false);
			}

			static SwfData __sendAndLoad(SwfContext context, ref CallArgs args)
			{
				return context.Push(false);
			}

			/// <summary>
			/// close() ends a socket connection, which a rendered movie never has.
			/// </summary>
			static SwfData __close(SwfContext context, ref CallArgs args)
			{
				return context.PushUndefined();
			}

			static SwfData __createElement(SwfContext context, ref CallArgs args)
			{
				return CreateNode(context, ref args, (document, text) => document.CreateElement(text));
			}

			static SwfData __createTextNode(SwfContext context, ref CallArgs args)
			{
				return CreateNode(context, ref args, (document, text) => document.CreateTextNode(text));
			}

			/// <summary>
			/// A new node of the XML object's document, made from the first argument's text.
			/// </summary>
			static SwfData CreateNode(SwfContext context, ref CallArgs args, System.Func<XmlDocument, string, XmlNode> create)
			{
				if (!(args.Object is SwfXML xml) || args.Length <= 0)
					return context.PushUndefined();
				string text = null;
				SwfData error = args.Get(context, 0, out SwfData value) ?? value._ToString(context, out text);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				XmlNode node;
				try
				{
					node = create(xml.__xmlDocument, text);
				}
				catch (XmlException)
				{
					return context.PushNull();
				}
				return context.Push(new SwfXMLNode(context.GlobalObject, node));
			}
		}
	}
}
