/*
 * Wraps a pydantic AnyUrl from Docling. As a member of a BaseUrl/PythonPath union it always
 * reports itself as the first type: TypeNum is 1, AsType1 is this and AsType2 is null.
 * UnicodeString gets the URL text by calling the Python unicode_string method.
 */
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    sealed class BaseUrl : CachingDependentRef, IRefUnion<BaseUrl, PythonPath>, IPythonDependentRef
    {
        public BaseUrl(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
        public BaseUrl(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

        DocumentCache IRefUnion<BaseUrl, PythonPath>.Cache => _cache;
        int IRefUnion<BaseUrl, PythonPath>.TypeNum => 1;
        BaseUrl IRefUnion<BaseUrl, PythonPath>.AsType1 => this;
        PythonPath IRefUnion<BaseUrl, PythonPath>.AsType2 => null;


        // AnyUrl (pydantic)
        public string UnicodeString => InvokeMethod<string>("unicode_string", true);
    }
}
