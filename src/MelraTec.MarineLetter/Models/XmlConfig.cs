/*
 * Reads layout settings from the XML file beside a template, found by appending ".xml" to the
 * given path, so "letter.pdf" is read from "letter.pdf.xml". Values come from attributes of the
 * root template element, or of a field child picked by its name attribute. Every failure,
 * including a missing node or attribute, reaches the caller unchanged.
 */
using System;
using System.Xml;

namespace MelraTec.MarineLetter.Models
{
    public class XmlConfig
    {
        private XmlDocument XmlDoc { get; } = new XmlDocument();
        public XmlConfig(string templateName)
        {
            try { XmlDoc.Load(templateName + ".xml"); }
            catch (Exception) { throw; }
        }

        public string GetStrTemplateAttr(string attrName)
        {
            try
            {
                return XmlDoc.SelectSingleNode("/template").Attributes[attrName].Value;
            }
            catch(Exception)
            {
                throw;
            }
        }

        public int GetIntTemplateAttr(string attrName)
        {
            try
            {
                // Convert.ToInt16 takes only whole numbers from -32768 to 32767; other text throws
                // FormatException or OverflowException.
                return Convert.ToInt16(XmlDoc.SelectSingleNode("/template").Attributes[attrName].Value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string GetStrField(string fieldName, string attrName)
        {
            try
            {
                return XmlDoc.SelectSingleNode("/template/field[@name='" + fieldName + "']").Attributes[attrName].Value;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public int GetIntField(string fieldName, string attrName)
        {
            try
            {
                return Convert.ToInt16(XmlDoc.SelectSingleNode("/template/field[@name='" + fieldName + "']").Attributes[attrName].Value);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

}
