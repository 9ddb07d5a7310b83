/*
 * Wraps a Docling annotation Python object and exposes its attributes as typed properties, each
 * read by name through GetAttr. One class covers several annotation kinds. Kind returns the Python
 * "kind" value, which callers can compare with the _Kind constants to tell which prefixed
 * properties apply.
 */
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    class BaseAnnotation : CachingDependentRef
    {
        // === Annotation kind literals (must match Docling Python classnames) ===
        public const string PictureClassificationData_Kind = "classification";
        public const string DescriptionAnnotation_Kind = "description";
        public const string PictureMoleculeData_Kind = "molecule_data";
        public const string MiscAnnotation_Kind = "misc";


        private RefAccessor _boundingBox;
        private DependentRefList<PictureClassificationClass> _classification__predicted_classes;
        private DependentTupleList<double, double> _tabular_chart__chart_data__points;

        public BaseAnnotation(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
        public BaseAnnotation(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

        // Fast-path typed views based on Kind
        public virtual PictureChartData AsChartData => null;

        // BaseAnnotation
        public string Kind => GetAttr<string>("kind");

        // DescriptionAnnotation
        public string Provenance => GetAttr<string>("provenance");
        public string DescriptionAnnotation_Text => GetAttr<string>("text");

        //PictureMoleculeData
        public string PictureMoleculeData_ClassName => GetAttr<string>("class_name");
        /// <summary>
        /// NaN is given as the default here, so callers should test the value with double.IsNaN
        /// rather than comparing it to a number.
        /// </summary>
        public double PictureMoleculeData_Confidence => GetAttr<double>("confidence", double.NaN);
        public string PictureMoleculeData_Smi => GetAttr<string>("smi");

        /// <summary>
        /// The two cached lists are disposed only when the bounding-box accessor reports flags set,
        /// and base.Dispose runs last in every case.
        /// </summary>
        public override void Dispose()
        {
            if (_boundingBox.HasRefFlags != 0)
            {
                _classification__predicted_classes?.Dispose();
                _tabular_chart__chart_data__points?.Dispose();
            }
            base.Dispose();
        }
    }
}
