/*
 * Static helpers that build recurring nested Word XML structures through an OpenXmlFactory,
 * appending every new element under the given parent. Several return an inner element so callers
 * can keep adding content there. CreateTextBoxWithTopAlignHack chains CreateTextBox with
 * CreateParagraphTopAlignHack. StandardShapeStyle and StandardZIndex produce a culture-independent
 * style string and a z-order number.
 */
using System;
using System.Globalization;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
    static class WordElementBuilder
    {
        /// <summary>
        /// Creates a chain of four elements, each the child of the one before, with styleAttr set
        /// on the second; returns the fourth and innermost so content goes there.
        /// </summary>
        public static XmlElement? CreateTextBox(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, string styleAttr)
        {
            var txbxcontent = factory.NewElement(doc, parent,
                factory.NewParam(TheWord2ozDll.Get(1512806087), null, TheWord2ozDll.Get(1512806096)))!;
            var textBox = factory.NewElementWithAttributes(doc, txbxcontent,
                factory.NewParam(TheWord2ozDll.Get(1512806039), null, TheWord2ozDll.Get(1512805985)),
                factory.NewParam(TheWord2ozDll.Get(1512805957), TheWord2ozDll.Get(1512982743)),
                factory.NewParam(TheWord2ozDll.Get(1512805974), TheWord2ozDll.Get(1512982743)),
                factory.NewParam(TheWord2ozDll.Get(1512776474), styleAttr))!;
            var bodyPr = factory.NewElementWithAttributes(doc, textBox,
                factory.NewParam(TheWord2ozDll.Get(1512803865), null, TheWord2ozDll.Get(1512805985)),
                factory.NewParam(TheWord2ozDll.Get(1512804329), TheWord2ozDll.Get(1512804325)))!;
            return factory.NewElement(doc, bodyPr,
                factory.NewParam(TheWord2ozDll.Get(1512804343), null, TheWord2ozDll.Get(1512806096)));
        }

        public static XmlElement? CreateTextBoxWithTopAlignHack(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, string styleAttr)
        {
            var textbox = CreateTextBox(factory, doc, parent, styleAttr);
            // The returned element is the one created here, which holds the element that
            // CreateParagraphTopAlignHack builds.
            var paragraph = factory.NewElement(doc, textbox, factory.NewParam(TheWord2ozDll.Get(1512804315), null, TheWord2ozDll.Get(1512806096)));
            CreateParagraphTopAlignHack(factory, doc, paragraph!);
            return paragraph;
        }

        /// <summary>
        /// Returns the new element in both cases; when proof is false, it also gets a child holding
        /// one empty grandchild.
        /// </summary>
        public static XmlElement? CreateTextRun(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, bool proof)
        {
            XmlElement? p = factory.NewElement(doc, parent,
                factory.NewParam(TheWord2ozDll.Get(1512804305), null, TheWord2ozDll.Get(1512806096)));
            if (!proof)
            {
                XmlElement? rPr = factory.NewElement(doc, p, 
                    factory.NewParam(TheWord2ozDll.Get(1512804271), null, TheWord2ozDll.Get(1512806096)));
                _ = factory.NewElement(doc, rPr,
                    factory.NewParam(TheWord2ozDll.Get(1512804283), null, TheWord2ozDll.Get(1512806096)));
            }
            return p;
        }

        public static string StandardShapeStyle(double left, double top, double width, double height, int zindex)
        {
            // Invariant formatting keeps a decimal point in the numbers whatever the current
            // culture; the arguments fill the format in the order left, top, width, height,
            // zindex.
            return String.Format(NumberFormatInfo.InvariantInfo, TheWord2ozDll.Get(1512804235), left, top, width, height, zindex);
        }

        public static int StandardZIndex(uint objectId)
        {
            // Each id step adds 1024: id 0 gives -25160000, id 24570 gives -320, and id 24571 is
            // the first to give a positive value, 704.
            return (int)(-25160000 + (objectId * 1024));
        }

        /// <summary>
        /// Builds an element with a property child holding two elements that share one attribute
        /// name and value, then a text element with its own attribute and fixed inner text; returns
        /// the outer element.
        /// </summary>
        public static XmlElement? CreateParagraphTopAlignHack(OpenXmlFactory factory, XmlDocument doc, XmlElement parent)
        {
            XmlElement? p = factory.NewElement(doc, parent, 
                factory.NewParam(TheWord2ozDll.Get(1512804305), null, TheWord2ozDll.Get(1512806096)));
            XmlElement? pr = factory.NewElement(doc, p, 
                factory.NewParam(TheWord2ozDll.Get(1512804271), null, TheWord2ozDll.Get(1512806096)));
            _ = factory.NewElementWithAttributes(doc, pr!, 
                factory.NewParam(TheWord2ozDll.Get(1512803510), null, TheWord2ozDll.Get(1512806096)),
                factory.NewParam(TheWord2ozDll.Get(1512803469), TheWord2ozDll.Get(1513017333), TheWord2ozDll.Get(1512806096)));
            _ = factory.NewElementWithAttributes(doc, pr!, 
                factory.NewParam(TheWord2ozDll.Get(1512803481), null, TheWord2ozDll.Get(1512806096)),
                factory.NewParam(TheWord2ozDll.Get(1512803469), TheWord2ozDll.Get(1513017333), TheWord2ozDll.Get(1512806096)));
            var text = factory.NewElementWithAttributes(doc, p!,
                factory.NewParam(TheWord2ozDll.Get(1512803434), null, TheWord2ozDll.Get(1512806096)),
                factory.NewParam(TheWord2ozDll.Get(1512803424), TheWord2ozDll.Get(1512803440)))!;
            text.InnerText = TheWord2ozDll.Get(1512986946);
            return p;
        }
    }
}
