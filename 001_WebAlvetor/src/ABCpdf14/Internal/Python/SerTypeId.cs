/*
 * Numbers each kind of value the Python state serializer writes: Python object wrappers, managed
 * binding types, lookup collections, exceptions and delegates, primitive CLR values, enums,
 * arrays, and a not-null marker. The values are fixed explicitly, so a stored code keeps its
 * meaning if members are reordered.
 */
namespace WebAlvetor.ABCpdf14.Internal.Python;

internal enum SerTypeId : int {
    // UserISer Types
    Null = 0,  // single byte storage class
    PyObject = 1,
    PyModule = 2,
    PyType = 3,
    ReflectedClrType = 4,

    PyIterable = 5,
    PyDict = 6,
    PySequence = 7,
    PyString = 8,
    PyList = 9,
    PyNumber = 10,
    PyInt = 11,
    PyFloat = 12,
    PyTuple = 13,
    PyIter = 14,

    KeywordArguments = 15,

    // Managed Types
    ManagedType = 16,
    CLRObject = 17,
    ClassBase = 18,
    UnloadedClass = 19,
    ClassObject = 20,
    ClassDerivedObject = 21,
    ExceptionClassObject = 22,
    InterfaceObject = 23,
    GenericType = 24,
    DelegateObject = 25,
    ArrayObject = 26,
    ExtensionType = 27,

    ModuleObject = 28,
    CLRModule = 29,

    FieldObject = 30,
    PropertyObject = 31,
    MethodObject = 32,
    ModuleFunctionObject = 33,
    MethodBinding = 34,
    EventObject = 35,
    EventBinding = 36,
    Indexer = 37,
    MethodBinder = 38,
    DictFromIntToMethodObject = 39,
    DictFromStringToPyObject = 40,
    ListOfMaybeMethodBase = 41,
    EventHandlerCollection = 42,
    SpecialKey = 43,

    Exc = 44,
    ExcDispInfo = 45,
    Delegate = 46,

    Bool = 47,
    Byte = 48,
    SByte = 49,
    Int16 = 50,
    UInt16 = 51,
    Int32 = 52,
    UInt32 = 53,
    Int64 = 54,
    UInt64 = 55,
    Char = 56,
    String = 57,
    Single = 58,
    Double = 59,
    Enum = 60,
    UserISer = 61,
    /// <summary>
    /// Arrays are told apart by rank, with one code for one-dimensional arrays and another for any
    /// higher rank.
    /// </summary>
    Array1Dim = 62,
    ArrayMultiDim = 63,

    /// <summary>
    /// PythonNetNotNull is 64 (0x40), the highest plain code, so every type code fits below 0x80.
    /// </summary>
    PythonNetNotNull = 64,
    
    /// <summary>
    /// SerObj is the 0x80 bit, which no other code here uses.
    /// </summary>
    SerObj = 0x80,
}
