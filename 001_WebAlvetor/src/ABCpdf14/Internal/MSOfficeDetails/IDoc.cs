/*
 * Document contract used by the conversion code. Objects are addressed by integer ids, and the
 * current page can be read and set. PDF or XPS input is read under IReadOptions.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	internal interface IDoc
	{
		int Page { get; set; }
		int Root { get; }
		int PageNumber { get; set; }
		int PageCount { get; }
		NRect.D MediaBox { get; }
		void Delete(int id);
		string ReadPDFDoc(string path, string password, bool isTempFile, IReadOptions options);
		void ReadXPSDoc(string path, IReadOptions options);
		/// <summary>
		/// Each info getter and setter takes an object id and a type string; the overloads carry
		/// the value as a string, int, double or DateTime.
		/// </summary>
		string GetInfo(int id, string type);
		int GetInfoInt(int id, string type);
		double GetInfoDouble(int id, string type);
		void SetInfo(int id, string type, string info);
		void SetInfo(int id, string type, int info);
		void SetInfo(int id, string type, double info);
		void SetInfo(int id, string type, DateTime info);
		int AddFont(string font);
		int EmbedFont(string font, LanguageType language, bool vertical, bool subset);
		int AddObject(string obj);
		int AddNewBookmark();
	}
}
