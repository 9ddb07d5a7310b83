/*
 * Sends one base64 image to the Google Cloud Vision images:annotate endpoint and turns the JSON
 * reply into a tree of plain classes that mirror the reply's fields. The request asks for either
 * document text detection or label detection, depending on ActionType. Callers call Load to start
 * the request, then Wait to block for the parsed Result. Wait keeps that result until the next
 * Load clears it. DoOcr is a public delegate that defaults to the HTTP call, so the step that
 * produces the raw JSON can be swapped. The static helpers GetBounds and GetRect turn a
 * BoundingPoly's vertices into an axis-aligned rectangle, or into an origin, size and angle for a
 * rotated box.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf14.Operations;

class CloudVisionRequest
{
    /// <summary>
    /// The image payload and API key are fixed at construction. Load always sends this same image,
    /// and the key goes into the request URL.
    /// </summary>
    string _imageBase64;
    string _googleApiKey;

    /// <summary>
    /// Holds the pending request that Load started and that Wait blocks on. It stays null until
    /// Load runs, so calling Wait first hits the try block with a null task and comes out as the
    /// generic "OCR error".
    /// </summary>
    public Task<string> _json;
    /// <summary>
    /// Caches the single parsed response so repeated Wait calls skip deserialization. Load resets
    /// it to null so a new request is never answered with the old result.
    /// </summary>
    Result _result;

    /// <summary>
    /// Ocr maps to the DOCUMENT_TEXT_DETECTION feature. Every other value falls through to
    /// LABEL_DETECTION in DoOcrAsync.
    /// </summary>
    public enum Action
    {
        Ocr,
        Label,
    }

    /// <summary>
    /// Read when DoOcrAsync builds the body, which happens synchronously inside Load before the
    /// first await. Changing it after Load does not affect the request already in flight.
    /// </summary>
    public Action ActionType;

    /// <summary>
    /// Only stores its inputs and wires the default delegate; no network traffic happens until
    /// Load.
    /// </summary>
    public CloudVisionRequest(string imageBase64, string googleApiKey)
    {
        _imageBase64 = imageBase64;
        _googleApiKey = googleApiKey;
        DoOcr = DoOcrAsync;
    }

    /// <summary>
    /// Takes base64 image text and returns the raw response JSON. Wait parses whatever string this
    /// yields, so a replacement must return a reply of the same shape.
    /// </summary>
    public Func<string, Task<string>> DoOcr;

    /// <summary>
    /// Builds the request body by string concatenation, not a serializer. This is valid JSON
    /// because the base64 alphabet contains no quotes or backslashes. The response body is read
    /// whatever the HTTP status, so an error reply still arrives as JSON and is handled by Wait
    /// rather than thrown here.
    /// </summary>
    async Task<string> DoOcrAsync(string imageBase64)
    {
        string action = ActionType == Action.Ocr ? "DOCUMENT_TEXT_DETECTION" : "LABEL_DETECTION";
        StringBuilder body = new StringBuilder("{\"requests\": [{\"image\": {\"content\":\"");
        body.Append(imageBase64);
        body.Append("\"},\"features\":[{\"type\":\"" + action + "\"}]}]}");
        // The key is appended to the query string as-is, without URL escaping.
        string fileUri = "https://vision.googleapis.com/v1/images:annotate?key=" + _googleApiKey;
        var json = await Client.PostAsync(fileUri, new StringContent(body.ToString(), Encoding.UTF8, "application/json"));
        return await json.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// A single static client is shared by every instance. Setting PooledConnectionLifetime to ten
    /// minutes makes pooled connections get replaced periodically, so DNS changes are picked up
    /// despite the long-lived client.
    /// </summary>
    public static HttpClient Client = new HttpClient(new SocketsHttpHandler()
    {
        PooledConnectionLifetime = TimeSpan.FromMinutes(10)
    });

    /// <summary>
    /// Clearing _result before starting the new task matters. Otherwise Wait would return the
    /// previous image's result. Calling Load again replaces _json, and the earlier task is never
    /// observed.
    /// </summary>
    public void Load()
    {
        _result = null;
        _json = DoOcr(_imageBase64);
    }

    /// <summary>
    /// Blocks the calling thread until the request finishes. Any transport failure arrives from
    /// Task.Wait as an AggregateException and is rethrown wrapped as "OCR error". Parsing then goes
    /// in two stages. First the success shape is tried. If it has no responses, the same text is
    /// reparsed as an error reply and the service's message is thrown. Otherwise exactly one
    /// response is required, because the body sends exactly one request. The lowercase property
    /// names on the nested classes are what let the default, case-sensitive System.Text.Json
    /// binding match the reply's camelCase field names.
    /// </summary>
    public Result Wait()
    {
        if (_result != null) return _result;
        Results results;
        try
        {
            _json.Wait();
        }
        catch (Exception e)
        {
            throw new Exception("OCR error", e);
        }
        // Text that is not valid JSON throws a JsonException here, outside the try block, so it is
        // not wrapped as "OCR error".
        results = JsonSerializer.Deserialize<Results>(_json.Result);

        // An error reply has the form {"error":{...}}. Results has no member for it, so responses
        // stays null and the text is parsed again as Error. If the error carries no message,
        // control falls through to the generic exception below.
        if (results == null || results.responses == null)
        {
            var errors = JsonSerializer.Deserialize<Error>(_json.Result);
            if (errors != null && errors.error != null && !string.IsNullOrEmpty(errors.error.message))
            {
                throw new Exception(errors.error.message);
            }
        }

        // Also catches an empty or multi-entry responses list, since each request item in the body
        // gets one response entry.
        if (results == null || results.responses == null || results.responses.Count != 1)
        {
            throw new Exception("Expected 1 response from OCR");
        }

        _result = results.responses[0];

        return _result;
    }

    /// <summary>
    /// Takes the min and max of x and y over all vertices. Example: vertices (10,20), (50,20),
    /// (50,40), (10,40) give RectV(10, 20, 40, 20). An empty vertex list leaves the start values
    /// untouched, and the result is not a usable rectangle.
    /// </summary>
    public static RectV GetBounds(BoundingPoly bounds)
    {
        float left = float.MaxValue, top = float.MaxValue;
        float right = float.MinValue, bottom = float.MinValue;
        foreach (Vertex v in bounds.vertices)
        {
            left = Math.Min(left, v.x);
            right = Math.Max(right, v.x);
            top = Math.Min(top, v.y);
            bottom = Math.Max(bottom, v.y);
        }
        return new RectV(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Treats the first four vertices as corners in order. The v0 to v1 edge gives the width and
    /// the angle, the v1 to v2 edge gives the height, and v3 is returned as the origin, so at least
    /// four vertices are needed. Example: v0 (0,0), v1 (3,4), v2 (-1,7), v3 (-4,3) gives width 5,
    /// height 5, origin (-4,3), and atan2(4,3) of about 53.13 degrees, which rounds to 53.
    /// </summary>
    public static Tuple<PointV, SizeV, int> GetRect(BoundingPoly bounds, int? angleRounding)
    {
        var v = bounds.vertices;
        double width = v[1].x - v[0].x;
        double width2 = v[1].y - v[0].y;
        double t = Math.Sqrt(width * width + width2 * width2);
        double height = v[2].x - v[1].x;
        double height2 = v[2].y - v[1].y;
        double h = Math.Sqrt(height * height + height2 * height2);
        var pt = new PointV(v[3].x, v[3].y);
        var size = new SizeV((float)t, (float)h);
        // Multiplying by 360/(2π) turns radians into whole degrees. Convert.ToInt32 rounds to the
        // nearest integer, and exact halves go to the even neighbor.
        int ang = Convert.ToInt32(Math.Atan2(width2, width) * 360 / (Math.PI * 2));
        // Snaps to a multiple of angleRounding, with halves going to even. With 10: 53 becomes 50,
        // 45 becomes 40 (4.5 rounds to 4), and 55 becomes 60 (5.5 rounds to 6). A rounding of 0
        // makes the quotient infinite, and Convert.ToInt32 throws OverflowException.
        if (angleRounding != null) ang = Convert.ToInt32(ang / (double)angleRounding.Value) * angleRounding.Value;
        return new Tuple<PointV, SizeV, int>(pt, size, ang);
    }

    /// <summary>
    /// Shape of an error reply. Wait parses it only after the success shape yields no responses,
    /// and reads only error.message from it.
    /// </summary>
    internal class Error
    {
        ErrorDescription _error;

        public Error() { }

        public ErrorDescription error
        {
            get { return _error; }
            set { _error = value; }
        }
    }

    internal class ErrorDescription
    {
        /// <summary>
        /// Nullable so that a missing code can be told apart from a code of zero.
        /// </summary>
        int? _code;
        string _message, _status;
        IList<ErrorDetails> _details;

        public ErrorDescription() { }

        public int? code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }

        public IList<ErrorDetails> details
        {
            get { return _details; }
            set { _details = value; }
        }
    }

    /// <summary>
    /// One entry from the error reply's details list. All its fields are plain strings except
    /// metadata.
    /// </summary>
    internal class ErrorDetails
    {
        string _type, _reason, _domain;
        ErrorMetadata _metadata;

        public ErrorDetails() { }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        public string reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
        public string domain
        {
            get { return _domain; }
            set { _domain = value; }
        }
        public ErrorMetadata metadata
        {
            get { return _metadata; }
            set { _metadata = value; }
        }
    }

    internal class ErrorMetadata
    {
        string _service;

        public ErrorMetadata() { }

        public string service
        {
            get { return _service; }
            set { _service = value; }
        }
    }

    /// <summary>
    /// Top-level success reply. It holds one entry per request item in the body, and Wait insists
    /// on exactly one.
    /// </summary>
    internal class Results
    {
        IList<Result> _responses;

        public Results() { }

        public IList<Result> responses
        {
            get { return _responses; }
            set { _responses = value; }
        }
    }

    /// <summary>
    /// One per-image response. The text fields and the label list are separate members, and any
    /// member missing from the reply stays null, so callers must check the one that matches the
    /// ActionType they sent.
    /// </summary>
    internal class Result
    {
        IList<EntityAnnotation> _textAnnotations;
        TextAnnotation _fullTextAnnotation;
        WebDetection _webDetection;
        IList<EntityAnnotation> _labelAnnotations;

        public Result() { }

        public IList<EntityAnnotation> textAnnotations
        {
            get { return _textAnnotations; }
            set { _textAnnotations = value; }
        }

        public TextAnnotation fullTextAnnotation
        {
            get { return _fullTextAnnotation; }
            set { _fullTextAnnotation = value; }
        }

        public WebDetection webDetection
        {
            get { return _webDetection; }
            set { _webDetection = value; }
        }

        public IList<EntityAnnotation> labelAnnotations
        {
            get { return _labelAnnotations; }
            set { _labelAnnotations = value; }
        }
    }

    /// <summary>
    /// Structured text result. text holds the whole recognized string, and pages nest down through
    /// Block, Paragraph and Word to Symbol. Each level below Page has its own boundingBox, which
    /// can be fed to GetBounds or GetRect.
    /// </summary>
    internal class TextAnnotation
    {
        string _text;
        IList<Page> _pages;

        public TextAnnotation() { }

        public IList<Page> pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    internal class Page
    {
        TextProperty _property;
        /// <summary>
        /// Non-nullable, so a missing width or height deserializes as 0, not null.
        /// </summary>
        int _width, _height;
        IList<Block> _blocks;
        /// <summary>
        /// Nullable so that an absent confidence can be told apart from zero.
        /// </summary>
        double? _confidence;

        public Page() { }

        public TextProperty property
        {
            get { return _property; }
            set { _property = value; }
        }

        public int width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int height
        {
            get { return _height; }
            set { _height = value; }
        }

        public IList<Block> blocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }
    }

    internal class Block
    {
        TextProperty _property;
        BoundingPoly _boundingBox;
        IList<Paragraph> _paragraphs;
        /// <summary>
        /// A plain string taken straight from the reply, not mapped to an enum.
        /// </summary>
        string _blockType;
        double? _confidence;

        public Block() { }

        public TextProperty property
        {
            get { return _property; }
            set { _property = value; }
        }

        public BoundingPoly boundingBox
        {
            get { return _boundingBox; }
            set { _boundingBox = value; }
        }

        public IList<Paragraph> paragraphs
        {
            get { return _paragraphs; }
            set { _paragraphs = value; }
        }
        public string blockType
        {
            get { return _blockType; }
            set { _blockType = value; }
        }
        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }
    }

    internal class Paragraph
    {
        TextProperty _property;
        BoundingPoly _boundingBox;
        IList<Word> _words;
        double? _confidence;

        public Paragraph() { }

        public TextProperty property
        {
            get { return _property; }
            set { _property = value; }
        }

        public BoundingPoly boundingBox
        {
            get { return _boundingBox; }
            set { _boundingBox = value; }
        }

        public IList<Word> words
        {
            get { return _words; }
            set { _words = value; }
        }
        
        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }
    }

    /// <summary>
    /// Shared by every level of the text tree. Either list or the break may be null when the reply
    /// omits them.
    /// </summary>
    internal class TextProperty
    {
        IList<DetectedLanguage> _detectedLanguages;
        DetectedBreak _detectedBreak;

        public TextProperty() { }

        public IList<DetectedLanguage> detectedLanguages
        {
            get { return _detectedLanguages; }
            set { _detectedLanguages = value; }
        }

        public DetectedBreak detectedBreak
        {
            get { return _detectedBreak; }
            set { _detectedBreak = value; }
        }
    }

    internal class Word
    {
        TextProperty _property;
        BoundingPoly _boundingBox;
        IList<Symbol> _symbols;
        double? _confidence;

        public Word() { }

        public TextProperty property
        {
            get { return _property; }
            set { _property = value; }
        }

        public BoundingPoly boundingBox
        {
            get { return _boundingBox; }
            set { _boundingBox = value; }
        }

        public IList<Symbol> symbols
        {
            get { return _symbols; }
            set { _symbols = value; }
        }

        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }
    }

    internal class Symbol
    {
        TextProperty _property;
        BoundingPoly _boundingBox;
        /// <summary>
        /// The text of a single symbol. Concatenating symbols gives a word's text, with
        /// detectedBreak in the symbol's property marking spacing or line breaks.
        /// </summary>
        string _text;
        double? _confidence;

        public Symbol() { }

        public TextProperty property
        {
            get { return _property; }
            set { _property = value; }
        }

        public BoundingPoly boundingBox
        {
            get { return _boundingBox; }
            set { _boundingBox = value; }
        }

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }
    }

    /// <summary>
    /// GetBounds and GetRect read only vertices. normalizedVertices is deserialized but not used by
    /// anything in this class.
    /// </summary>
    internal class BoundingPoly
    {
        IList<Vertex> _vertices, _normalizedVertices;

        public BoundingPoly() { }

        public IList<Vertex> vertices
        {
            get { return _vertices; }
            set { _vertices = value; }
        }

        public IList<Vertex> normalizedVertices
        {
            get { return _normalizedVertices; }
            set { _normalizedVertices = value; }
        }
    }

    internal class DetectedBreak
    {
        string _type;
        /// <summary>
        /// Nullable, so a reply that omits isPrefix gives null rather than false.
        /// </summary>
        bool? _isPrefix;

        public DetectedBreak() { }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public bool? isPrefix
        {
            get { return _isPrefix; }
            set { _isPrefix = value; }
        }
    }

    internal class DetectedLanguage
    {
        string _languageCode;
        double? _confidence;

        public DetectedLanguage() { }

        public string languageCode
        {
            get { return _languageCode; }
            set { _languageCode = value; }
        }

        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }
    }

    internal class Vertex
    {
        /// <summary>
        /// Coordinates are floats, and a coordinate missing from the reply stays at 0. GetBounds
        /// and GetRect therefore treat it as lying on that axis's origin.
        /// </summary>
        float _x, _y;

        public Vertex() { }

        public float x
        {
            get { return _x; }
            set { _x = value; }
        }

        public float y
        {
            get { return _y; }
            set { _y = value; }
        }
    }

    /// <summary>
    /// Used for both textAnnotations and labelAnnotations. The score fields are nullable because a
    /// reply may fill some of them and omit others.
    /// </summary>
    internal class EntityAnnotation
    {
        string _mid, _locale, _description;
        double? _score, _confidence, _topicality;
        BoundingPoly _boundingPoly;
        /// <summary>
        /// Both lists are typed as strings, so the reply must supply them as string arrays for
        /// deserialization to succeed.
        /// </summary>
        IList<string> _locations, _properties;

        public EntityAnnotation() { }

        public string mid
        {
            get { return _mid; }
            set { _mid = value; }
        }

        public string locale
        {
            get { return _locale; }
            set { _locale = value; }
        }

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        public double? score
        {
            get { return _score; }
            set { _score = value; }
        }

        public double? confidence
        {
            get { return _confidence; }
            set { _confidence = value; }
        }

        public double? topicality
        {
            get { return _topicality; }
            set { _topicality = value; }
        }

        public BoundingPoly boundingPoly
        {
            get { return _boundingPoly; }
            set { _boundingPoly = value; }
        }

        public IList<string> locations
        {
            get { return _locations; }
            set { _locations = value; }
        }

        public IList<string> properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
    }

    /// <summary>
    /// Mirrors the web-detection part of a per-image response. Each list stays null when the reply
    /// has no such field.
    /// </summary>
    internal class WebDetection
    {
        IList<WebEntity> _webEntities;
        IList<WebImage> _fullMatchingImages;
        IList<WebImage> _partialMatchingImages;
        IList<WebLabel> _pagesWithMatchingImages;
        IList<WebImage> _visuallySimilarImages;
        IList<WebLabel> _bestGuessLabels;

        public WebDetection() { }

        public IList<WebEntity> webEntities
        {
            get { return _webEntities; }
            set { _webEntities = value; }
        }

        public IList<WebImage> fullMatchingImages
        {
            get { return _fullMatchingImages; }
            set { _fullMatchingImages = value; }
        }

        public IList<WebImage> partialMatchingImages
        {
            get { return _partialMatchingImages; }
            set { _partialMatchingImages = value; }
        }

        public IList<WebLabel> pagesWithMatchingImages
        {
            get { return _pagesWithMatchingImages; }
            set { _pagesWithMatchingImages = value; }
        }

        public IList<WebImage> visuallySimilarImages
        {
            get { return _visuallySimilarImages; }
            set { _visuallySimilarImages = value; }
        }
        public IList<WebLabel> bestGuessLabels
        {
            get { return _bestGuessLabels; }
            set { _bestGuessLabels = value; }
        }
    }

    internal class WebEntity
    {
        string _entityId;
        float? _score;
        string _description;

        public WebEntity() { }

        string entityId
        {
            get { return _entityId; }
            set { _entityId = value; }
        }

        float? score
        {
            get { return _score; }
            set { _score = value; }
        }

        string description
        {
            get { return _description; }
            set { _description = value; }
        }
    }

    /// <summary>
    /// A matched image reference. score is nullable, so it stays null when the reply leaves it out.
    /// </summary>
    internal class WebImage
    {
        string _url;
        float? _score;

        public WebImage() { }

        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        public float? score
        {
            get { return _score; }
            set { _score = value; }
        }
    }

    /// <summary>
    /// A label with its language code, used for both bestGuessLabels and pagesWithMatchingImages in
    /// WebDetection.
    /// </summary>
    internal class WebLabel
    {
        string _label, _languageCode;

        public WebLabel() { }

        public string label
        {
            get { return _label; }
            set { _label = value; }
        }
        public string languageCode
        {
            get { return _languageCode; }
            set { _languageCode = value; }
        }
    }

    internal class WebPage
    {
        string _url;
        float? _score;
        string _pageTitle;
        IList<WebImage> _fullMatchingImages, _partialMatchingImages;

        public WebPage() { }

        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        public float? score
        {
            get { return _score; }
            set { _score = value; }
        }

        public string pageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; }
        }

        public IList<WebImage> fullMatchingImages
        {
            get { return _fullMatchingImages; }
            set { _fullMatchingImages = value; }
        }

        public IList<WebImage> partialMatchingImages
        {
            get { return _partialMatchingImages; }
            set { _partialMatchingImages = value; }
        }
    }
}
