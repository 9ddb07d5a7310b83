/*
 * Holds the owning movie and an optional asset name for a symbol; GetRegisteredClass looks that
 * name up through the movie and returns null when there is no name.
 */
using WebAlvetor.FlashEngine;
namespace WebAlvetor.FlashEngine{
  internal abstract class SwfSymbol{
    public SwfSymbol(SwfMovie movie,string assetName){
      _movie=movie;
      _assetName=assetName;
    }
    protected SwfMovie _movie;
    public SwfMovie Movie{get{return _movie;}}
    protected string _assetName;
    public string AssetName{get{return _assetName;}}
    public SwfData.Function GetRegisteredClass(){
      if(_assetName!=null)return _movie.MapClass(_assetName);
      return null;
    }
  }
}
