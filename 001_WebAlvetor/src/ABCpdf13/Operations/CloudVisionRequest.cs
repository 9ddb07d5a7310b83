/*
 * Sends one base64 image to the Google Cloud Vision annotate service for text or label detection
 * and turns the JSON reply into nested result objects. Load starts the HTTP POST through the DoOcr
 * delegate and stores the pending task. Wait then blocks on that task, deserializes the body with
 * System.Text.Json and caches the single response, so Load must run before Wait. The default DoOcr
 * posts through one static HttpClient shared by all instances. Two static helpers turn a returned
 * bounding polygon into either an axis-aligned rectangle or a corner point, size and angle, and
 * the nested classes mirror the reply's JSON field names.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using WebAlvetor.ABCpdf14.Internal.Drawing;

using System.Threading.Tasks;
using System.Net.Http.Headers;

namespace WebAlvetor.ABCpdf13.Operations
{
	#region CloudVisionRequest

	/// <summary>
	/// Holds one image and key; the request state lives in _json (pending reply text) and _result
	/// (parsed reply), which Load clears and Wait fills.
	/// </summary>
	class CloudVisionRequest
	{
		/// <summary>
		/// Base64 image text, placed in the request's content field as is.
		/// </summary>
		string imageBinary;
		/// <summary>
		/// Sent as the key query parameter on every request made by the default DoOcr.
		/// </summary>
		string googleApiKey;

		/// <summary>
		/// Pending reply body; it is null until Load runs.
		/// </summary>
		public Task<string> _json;
		/// <summary>
		/// Cache of the parsed response; when it is non-null, Wait returns it without parsing
		/// again.
		/// </summary>
		Result _result;

		/// <summary>
		/// Chooses the requested feature: Ocr sends TEXT_DETECTION, Label sends LABEL_DETECTION.
		/// </summary>
		public enum Action
		{
			Ocr = 0,
			Label = 1
		}

		/// <summary>
		/// Read inside DoOcr, which runs during Load, so a change made after construction but
		/// before Load still takes effect.
		/// </summary>
		public Action ActionType = Action.Ocr;

		/// <summary>
		/// Takes the image text and returns the raw reply body; Load calls whatever delegate this
		/// holds, so assigning another one changes where the reply comes from.
		/// </summary>
		public Func<string, Task<string>> DoOcr;

		public CloudVisionRequest(string imageBase64, string googleApiKey)
		{
			this.imageBinary = imageBase64;
			this.googleApiKey = googleApiKey;

			// The lambda's parameter shadows the imageBinary field; Load passes the field in, so
			// both hold the same text by default.
			DoOcr = async (imageBinary) =>
			{
				string actionType = ActionType == Action.Ocr ? "TEXT_DETECTION" : "LABEL_DETECTION";
				StringBuilder jsonString = new StringBuilder("{\"requests\": [{ \"image\": { \"content\": \"");
				jsonString.Append(imageBinary);
				// Asks for up to 50 results of one feature for one image, which is why Wait
				// expects exactly one response.
				jsonString.Append("\"},\"features\": [{\"maxResults\": 50,\"type\": \"" + actionType + "\"}]}]}");

				string url = "https://vision.googleapis.com/v1/images:annotate?key=" + this.googleApiKey;

				// PostAsync does not throw on an error status code, so an error body comes back as
				// ordinary text and Wait has to recognise it.
				var response = await Client.PostAsync(url, new StringContent(jsonString.ToString(), Encoding.UTF8, "application/json"));
				return await response.Content.ReadAsStringAsync();
			};
		}

		// change connection every 10 minutes
		public static HttpClient Client = new HttpClient(new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(10) });
		
		/// <summary>
		/// Starts the request without waiting and clears any cached result, so a later Wait parses
		/// the new reply instead of returning the old one.
		/// </summary>
		public void Load()
		{
			_result = null;
			_json = DoOcr(imageBinary);
		}

		/// <summary>
		/// Blocks until the reply arrives and returns the one parsed response, or throws.
		/// </summary>
		public Result Wait()
		{
			if (_result != null)
			{
				return _result;
			}

			try
			{
				// Any failure of the task, such as a network error, surfaces here as an
				// AggregateException and is rethrown as the inner exception of a new one.
				_json.Wait();
			}
			catch (Exception ex)
			{
				throw new Exception("Cannot connect to cloud service", ex);
			}

			// An error reply has no responses field, so responses stays null here rather than
			// parsing failing.
			var results = JsonSerializer.Deserialize<Results>(_json.Result);
			if (results == null || results.responses == null)
			{
				// Parses the same body again as an error object; if it carries a message, that
				// text becomes the exception, otherwise control falls through to the generic check
				// below.
				var error = JsonSerializer.Deserialize<Error>(_json.Result);
				if (error != null && error.error != null && !string.IsNullOrEmpty(error.error.message))
				{
					throw new Exception(error.error.message);
				}
			}
			

			// Exactly one response is accepted because one image was sent; none or several count
			// as invalid.
			if (results == null || results.responses == null || results.responses.Count != 1)
			{
				throw new Exception("Invalid CloudVisionRequest.Wait");
			}

			this._result = results.responses[0];
			return _result;
		}


		/// <summary>
		/// Computes the axis-aligned box around all vertices by tracking the minimum and maximum x
		/// and y. For (10,20), (50,20), (50,40), (10,40) it yields x 10, y 20, width 40, height 20.
		/// A rotated polygon gives a box larger than the polygon. The list needs at least one
		/// vertex for finite values.
		/// </summary>
		public static RectV GetBounds(BoundingPoly bounds)
		{
			float x1 = float.MaxValue;
			float y1 = float.MaxValue;
			float x2 = float.MinValue;
			float y2 = float.MinValue;

			foreach (Vertex vertex in bounds.vertices)
			{
				x1 = Math.Min(x1, vertex.x);
				x2 = Math.Max(x2, vertex.x);
				y1 = Math.Min(y1, vertex.y);
				y2 = Math.Max(y2, vertex.y);
			}

			return new RectV(x1, y1, x2 - x1, y2 - y1);
		}

		/// <summary>
		/// Reads the polygon as an ordered quadrilateral: the edge from vertex 0 to 1 gives width
		/// and angle, the edge from 1 to 2 gives height, and vertex 3 is returned as the point.
		/// Fewer than four vertices make the indexing throw.
		/// </summary>
		public static Tuple<PointV, SizeV, int> GetRect(BoundingPoly bounds, int? angleRounding)
		{
			var vertices = bounds.vertices;

			double x = vertices[1].x - vertices[0].x;
			double y = vertices[1].y - vertices[0].y;
			// Converts atan2 radians to whole degrees, and Convert.ToInt32 rounds to nearest with
			// ties to even. Example: vertex 0 at (0,0) and vertex 1 at (30,40) give atan2(40,30) ≈
			// 0.927 rad ≈ 53.13°, so the angle is 53 and the width below is 50.
			int angle = Convert.ToInt32((Math.Atan2(y, x) * 360) / (2 * 3.14159265358979323846));
			if (angleRounding != null)
			{
				// Snaps the angle to the nearest multiple of angleRounding: with 10, 53 gives 5.3,
				// then 5, then 50, while 45 gives 4.5, then 4 (ties to even), then 40. A rounding
				// of 0 makes the quotient infinite or NaN, and Convert.ToInt32 throws
				// OverflowException.
				angle = Convert.ToInt32(angle / (double)angleRounding) * (int)angleRounding;
			}
			double width = Math.Sqrt(x * x + y * y);
			x = vertices[2].x - vertices[1].x;
			y = vertices[2].y - vertices[1].y;
			double height = Math.Sqrt(x * x + y * y);
			// Vertex 3 is returned unchanged as the position, alongside the size and angle from
			// the first two edges.
			PointV point = new PointV(vertices[3].x, vertices[3].y);
			SizeV size = new SizeV((float)width, (float)height);
			return new Tuple<PointV, SizeV, int>(point, size, angle);
		}

		#region CloudVisionManualMarshallingclasses ----------------------------------------------------

		#region responseerror
		/// <summary>
		/// Shape of an error reply body; the property named error matches the JSON field of that
		/// name, because System.Text.Json matches names case-sensitively by default.
		/// </summary>
		internal class Error //< requestStatus
		{
			ErrorDescription errorDescription;

			public ErrorDescription error { get { return errorDescription; } set { errorDescription = value; } }
		}

		/// <summary>
		/// Contents of that error object; Wait reads only message.
		/// </summary>
		internal class ErrorDescription // error
		{
			int? _code;
			string _message;
			string _status;
			IList<ErrorDetails> _details;
			public int? code { get { return _code; } set { _code = value; } }
			public string message { get { return _message; } set { _message = value; } }
			public string status { get { return _status; } set { _status = value; } }
			public IList<ErrorDetails> details { get { return _details; } set { _details = value; } }
		}

		internal class ErrorDetails
		{
			string errorType;
			string _reason;
			string _domain;
			ErrorMetadata errorMetadata;
			public string type { get { return errorType; } set { errorType = value; } }
			public string reason { get { return _reason; } set { _reason = value; } }
			public string domain { get { return _domain; } set { _domain = value; } }
			public ErrorMetadata metadata { get { return errorMetadata; } set { errorMetadata = value; } }
		}

		internal class ErrorMetadata
		{
			string _service;
			public string service { get { return _service; } set { _service = value; } }
		}
		#endregion responseerror

		#region responsetext
		/// <summary>
		/// Root of a successful reply; responses holds one entry per image in the request.
		/// </summary>
		internal class Results //< cloudVisionRequestResults, root name
		{
			IList<Result> _responses;

			public IList<Result> responses { get { return _responses; } set { _responses = value; } }
		}

		/// <summary>
		/// Annotations for one image; any list absent from the JSON stays null.
		/// </summary>
		internal class Result
		{
			IList<EntityAnnotation> _textAnnotations;
			TextAnnotation _fullTextAnnotation;
			WebDetection _webDetection;
			IList<EntityAnnotation> _labelAnnotations;

			public IList<EntityAnnotation> textAnnotations { get { return _textAnnotations; } set { _textAnnotations = value; } }
			public TextAnnotation fullTextAnnotation { get { return _fullTextAnnotation; } set { _fullTextAnnotation = value; } }

			public WebDetection webDetection { get { return _webDetection; } set { _webDetection = value; } }

			public IList<EntityAnnotation> labelAnnotations { get { return _labelAnnotations; } set { _labelAnnotations = value; } }
		}

		/// <summary>
		/// Used by both textAnnotations and labelAnnotations; nullable numbers stay null when the
		/// JSON omits them.
		/// </summary>
		internal class EntityAnnotation
		{
			string _mid;
			string _locale;
			string _description;
			double? _score;
			double? _confidence;
			double? _topicality;
			BoundingPoly _boundingPoly;
			IList<string> _locations;
			IList<string> _properties;

			public string mid { get { return _mid; } set { _mid = value; } }
			public string locale { get { return _locale; } set { _locale = value; } }
			public string description { get { return _description; } set { _description = value; } }
			public double? score { get { return _score; } set { _score = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
			public double? topicality { get { return _topicality; } set { _topicality = value; } }
			public BoundingPoly boundingPoly { get { return _boundingPoly; } set { _boundingPoly = value; } }
			public IList<string> locations { get { return _locations; } set { _locations = value; } }
			public IList<string> properties { get { return _properties; } set { _properties = value; } }
		}

		/// <summary>
		/// Structured text as a tree: pages hold blocks, blocks hold paragraphs, paragraphs hold
		/// words and words hold symbols.
		/// </summary>
		internal class TextAnnotation
		{
			IList<Page> _pages;
			string _text;

			public IList<Page> pages { get { return _pages; } set { _pages = value; } }
			public string text { get { return _text; } set { _text = value; } }
		}

		/// <summary>
		/// width and height are plain ints, so an omitted value reads as 0 rather than null.
		/// </summary>
		internal class Page // Page. pages
		{
			TextProperty textProperty;
			int _width;
			int _height;
			IList<Block> _blocks;
			double? _confidence;
			
			public TextProperty property { get { return textProperty; } set { textProperty = value; } }
			public int width { get { return _width; } set { _width = value; } }
			public int height { get { return _height; } set { _height = value; } }
			public IList<Block> blocks { get { return _blocks; } set { _blocks = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
		}

		/// <summary>
		/// Block, Paragraph, Word and Symbol map the JSON boundingBox field to a BoundingPoly, the
		/// type GetBounds and GetRect accept.
		/// </summary>
		internal class Block // Block. blocks
		{
			TextProperty textProperty;
			BoundingPoly boundingPoly;
			IList<Paragraph> _paragraphs;
			string _blockType;
			double? _confidence;
			
			public TextProperty property { get { return textProperty; } set { textProperty = value; } }
			public BoundingPoly boundingBox { get { return boundingPoly; } set { boundingPoly = value; } }
			public IList<Paragraph> paragraphs { get { return _paragraphs; } set { _paragraphs = value; } }
			public string blockType { get { return _blockType; } set { _blockType = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
		}

		internal class Paragraph // Paragraph. paragraphs
		{
			TextProperty textProperty;
			BoundingPoly boundingPoly;
			IList<Word> _words;
			double? _confidence;
			
			public TextProperty property { get { return textProperty; } set { textProperty = value; } }
			public BoundingPoly boundingBox { get { return boundingPoly; } set { boundingPoly = value; } }
			public IList<Word> words { get { return _words; } set { _words = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
		}

		internal class Word // Word. words
		{
			TextProperty textProperty;
			BoundingPoly boundingPoly;
			IList<Symbol> _symbols;
			double? _confidence;

			public TextProperty property { get { return textProperty; } set { textProperty = value; } }
			public BoundingPoly boundingBox { get { return boundingPoly; } set { boundingPoly = value; } }
			public IList<Symbol> symbols { get { return _symbols; } set { _symbols = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
		}

		internal class Symbol // Symbol. symbols
		{
			TextProperty textProperty;
			BoundingPoly boundingPoly;
			string symbolText;
			double? _confidence;

			public TextProperty property { get { return textProperty; } set { textProperty = value; } }
			public BoundingPoly boundingBox { get { return boundingPoly; } set { boundingPoly = value; } }
			public string text { get { return symbolText; } set { symbolText = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
		}

		/// <summary>
		/// Attached at each level of the text tree to carry detected languages and the break after
		/// that element.
		/// </summary>
		internal class TextProperty // TextProperty. property, block and blocks
		{
			IList<DetectedLanguage> _detectedLanguages;
			DetectedBreak _detectedBreak;

			public IList<DetectedLanguage> detectedLanguages { get { return _detectedLanguages; } set { _detectedLanguages = value; } }
			public DetectedBreak detectedBreak { get { return _detectedBreak; } set { _detectedBreak = value; } }
		}

		internal class DetectedLanguage
		{
			string _languageCode;
			double? _confidence;

			public string languageCode { get { return _languageCode; } set { _languageCode = value; } }
			public double? confidence { get { return _confidence; } set { _confidence = value; } }
		}

		internal class DetectedBreak
		{
			string _type;
			bool? _isPrefix;
			
			public string type { get { return _type; } set { _type = value; } }
			public bool? isPrefix { get { return _isPrefix; } set { _isPrefix = value; } }
		}
		
		/// <summary>
		/// normalizedVertices uses the same Vertex type, but GetBounds and GetRect read only
		/// vertices.
		/// </summary>
		internal class BoundingPoly // BoundingPoly. boundingPoly, boundingBox and normalizedVertices
		{
			IList<Vertex> _vertices;
			IList<Vertex> _normalizedVertices;

			public IList<Vertex> vertices { get { return _vertices; } set { _vertices = value; } }
			public IList<Vertex> normalizedVertices { get { return _normalizedVertices; } set { _normalizedVertices = value; } }
		}

		/// <summary>
		/// Coordinates are floats; a coordinate omitted from the JSON stays 0.
		/// </summary>
		internal class Vertex
		{
			float vertexX;
			float vertexY;

			public float x { get { return vertexX; } set { vertexX = value; } }
			public float y { get { return vertexY; } set { vertexY = value; } }
		}
		#endregion responsetext

		#region responseweb
		/// <summary>
		/// Web detection results; DoOcr asks only for text or label detection, so it does not
		/// request this feature.
		/// </summary>
		internal class WebDetection //< webDetection
		{
			IList<WebEntity> _webEntities;
			IList<WebImage> _fullMatchingImages;
			IList<WebImage> _partialMatchingImages;
			IList<WebLabel> _pagesWithMatchingImages;
			IList<WebImage> _visuallySimilarImages;
			IList<WebLabel> _bestGuessLabels;

			public IList<WebEntity> webEntities { get { return _webEntities; } set { _webEntities = value; } }
			public IList<WebImage> fullMatchingImages { get { return _fullMatchingImages; } set { _fullMatchingImages = value; } }
			public IList<WebImage> partialMatchingImages { get { return _partialMatchingImages; } set { _partialMatchingImages = value; } }
			public IList<WebLabel> pagesWithMatchingImages { get { return _pagesWithMatchingImages; } set { _pagesWithMatchingImages = value; } }
			public IList<WebImage> visuallySimilarImages { get { return _visuallySimilarImages; } set { _visuallySimilarImages = value; } }
			public IList<WebLabel> bestGuessLabels { get { return _bestGuessLabels; } set { _bestGuessLabels = value; } }
		}

		internal class WebEntity
		{
			string entityId;
			float? score;
			string description;

			string EntityId { get { return entityId; } set { entityId = value; } }
			float? Score { get { return score; } set { score = value; } }
			string Description { get { return description; } set { description = value; } }
		}

		internal class WebImage
		{
			string _url;
			float? _score;

			public string url { get { return _url; } set { _url = value; } }
			public float? score { get { return _score; } set { _score = value; } }
		}

		internal class WebLabel
		{
			string _label;
			string _languageCode;

			public string label { get { return _label; } set { _label = value; } }
			public string languageCode { get { return _languageCode; } set { _languageCode = value; } }
		}

		internal class WebPage
		{
			string _url;
			float? _score;
			string _pageTitle;
			IList<WebImage> _fullMatchingImages;
			IList<WebImage> _partialMatchingImages;

			public string url { get { return _url; } set { _url = value; } }
			public float? score { get { return _score; } set { _score = value; } }
			public string pageTitle { get { return _pageTitle; } set { _pageTitle = value; } }
			public IList<WebImage> fullMatchingImages { get { return _fullMatchingImages; } set { _fullMatchingImages = value; } }
			public IList<WebImage> partialMatchingImages { get { return _partialMatchingImages; } set { _partialMatchingImages = value; } }
		}
		#endregion responseweb

		#endregion CloudVisionManualMarshallingclasses
	}
	#endregion CloudVisionRequest
}
