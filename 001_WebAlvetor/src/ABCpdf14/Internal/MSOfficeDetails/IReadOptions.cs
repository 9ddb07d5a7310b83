/*
 * Read-only settings for IDoc's read methods: password, timeout, bookmark and content handling,
 * macro, field-name and form switches, named parameters, and a disposable BaseOptions.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	internal interface IReadOptions
	{
		IDisposable BaseOptions { get; }
		BookmarkType Bookmarks { get; }
		ContentItemType ContentItem { get; }
		string Password { get; }
		int Timeout { get; }
		bool EnableMSOfficeMacros { get; }
		bool MakeFieldNamesUnique { get; }
		long Frame { get; }
		bool AddForms { get; }
		Dictionary<string, string> Parameters { get; }
		bool UseCommandUris { get; }
	}
}
