/*
 * Tests whether a string belongs to a fixed set of names, in two stages. The name's hash selects
 * at most one case, and that case sets an integer key. The method then passes the key to am.bkj
 * and compares its result with the name, so only an exact match returns true. The method is
 * static, holds no state beyond one local, and needs no call order. Adding a name takes both a new
 * hash label and the key paired with it in the same case.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	internal partial class PdfAValidator : PdfValidator
	{
		/// <summary>
		/// Returns true only when both stages succeed: the hash of name equals one of the case
		/// labels, and name is equal to what am.bkj returns for the key that label sets. The result
		/// depends only on the argument and those two calls. Nothing is cached, so repeated calls
		/// with the same name redo the hash and the comparison. This file adds only this one member
		/// to the partial class.
		/// </summary>
		private static bool IsInNameSet( string name )
		{
			// Left without an initial value on purpose: every case assigns it before breaking, and
			// the default branch returns before it is read. The compiler's definite-assignment
			// check therefore accepts the read below. A new case that forgets to assign key will
			// fail to compile rather than pass a stale value on.
			int key;
			// The switch dispatches on the hash of the name rather than on the name itself, so
			// each lookup costs one hash computation, a jump through the case table and at most
			// one string comparison. Every case label must equal the value StringHash.ComputeStringHash
			// produces for the listed name it stands for. If the hash function or any listed name
			// changes, every affected label has to be recomputed, or the name will fall through to
			// the default branch and be rejected. C# forbids duplicate case labels, so no two
			// listed names can share a hash here. A new name whose hash equals an existing label
			// cannot be added as a separate case without restructuring the lookup.
			switch( StringHash.ComputeStringHash( name ) )
			{
				// Each case pairs one hash label with one key. The label decides whether name
				// reaches the final comparison, and the key decides which string it is compared
				// against. Both halves of a pair belong to the same entry, so they must be edited
				// together. Changing only one breaks that entry. The order of the cases has no
				// effect on the result, because C# selects a case by matching its value and not by
				// its position.
				case 5724138u: key = 1513053241; break;
				// Example of one entry's path: a name whose hash is 17254111u sets key to
				// 1513077778 and leaves the switch. The method then returns whether name equals
				// am.bkj(1513077778). Any other hash skips this entry entirely.
				case 17254111u: key = 1513077778; break;
				case 24843125u: key = 1513051982; break;
				case 30871156u: key = 1512855893; break;
				case 49676516u: key = 1513077774; break;
				case 53325278u: key = 1513078221; break;
				case 55079499u: key = 1513018163; break;
				case 55276444u: key = 1512833607; break;
				case 65399724u: key = 1513050986; break;
				case 68538398u: key = 1513054006; break;
				case 114665541u: key = 1513053435; break;
				case 145598445u: key = 1513050549; break;
				case 151291854u: key = 1513053599; break;
				case 158141983u: key = 1513078542; break;
				case 176386185u: key = 1513057556; break;
				case 191953694u: key = 1513050654; break;
				case 193619472u: key = 1513053558; break;
				case 219569823u: key = 1513062506; break;
				case 229041058u: key = 1513050190; break;
				case 246031843u: key = 1513080483; break;
				case 285000474u: key = 1513051988; break;
				case 295320149u: key = 1513077981; break;
				case 314894352u: key = 1513051713; break;
				case 319898229u: key = 1513088451; break;
				case 327688759u: key = 1512849535; break;
				case 359542462u: key = 1513050443; break;
				case 371617621u: key = 1513053999; break;
				case 375487463u: key = 1513047791; break;
				case 394605889u: key = 1513076646; break;
				case 447191612u: key = 1513056830; break;
				case 480826037u: key = 1513072739; break;
				case 504376492u: key = 1513050533; break;
				case 504418323u: key = 1512848203; break;
				case 543192134u: key = 1513052155; break;
				case 560682936u: key = 1513053958; break;
				case 565819941u: key = 1513050337; break;
				case 583986249u: key = 1513076634; break;
				case 586105328u: key = 1513051322; break;
				case 614805985u: key = 1512848534; break;
				case 620553930u: key = 1513053379; break;
				case 623100287u: key = 1513050279; break;
				case 633341826u: key = 1513050731; break;
				case 662290116u: key = 1513051682; break;
				case 668277163u: key = 1513051023; break;
				case 671522156u: key = 1513062521; break;
				case 672389792u: key = 1513077918; break;
				case 673148245u: key = 1513050221; break;
				case 678890682u: key = 1513050158; break;
				case 682707277u: key = 1513053798; break;
				case 706395130u: key = 1513058909; break;
				case 713782943u: key = 1512855841; break;
				case 716115841u: key = 1512834137; break;
				case 735246240u: key = 1513052063; break;
				case 737706244u: key = 1513050373; break;
				case 738042936u: key = 1512835165; break;
				case 739554168u: key = 1512843517; break;
				case 754422239u: key = 1513053577; break;
				case 757987505u: key = 1513051305; break;
				case 759730132u: key = 1513064408; break;
				case 769611340u: key = 1513051781; break;
				case 776067221u: key = 1513050389; break;
				case 795473317u: key = 1513054055; break;
				case 796199151u: key = 1513053981; break;
				case 804990920u: key = 1513056906; break;
				case 814788611u: key = 1513053493; break;
				case 821721083u: key = 1513064049; break;
				case 835243284u: key = 1513051730; break;
				case 849065631u: key = 1513063325; break;
				case 889043645u: key = 1513053338; break;
				case 890392770u: key = 1513051656; break;
				case 891186786u: key = 1513050583; break;
				case 893954450u: key = 1512854180; break;
				case 894689925u: key = 1513053802; break;
				case 897475096u: key = 1513050586; break;
				case 897821950u: key = 1513054023; break;
				case 922304124u: key = 1512834930; break;
				case 924367599u: key = 1512847604; break;
				case 925952886u: key = 1512834816; break;
				case 936329221u: key = 1513053530; break;
				case 954666857u: key = 1512840633; break;
				case 956250915u: key = 1513050787; break;
				case 957020405u: key = 1513050807; break;
				case 967232706u: key = 1513062483; break;
				case 1023147713u: key = 1513047123; break;
				case 1052879335u: key = 1513051810; break;
				case 1110825502u: key = 1513052076; break;
				// The keys differ from one another, but they carry no order or meaning that the
				// method relies on. Each is used only as the argument to am.bkj in the final
				// comparison.
				case 1133652888u: key = 1513050457; break;
				case 1134981138u: key = 1513050325; break;
				case 1135433081u: key = 1513091439; break;
				case 1136722199u: key = 1512853797; break;
				case 1149122518u: key = 1513053198; break;
				case 1149765162u: key = 1512848479; break;
				case 1158323623u: key = 1512834880; break;
				case 1159871076u: key = 1512855238; break;
				case 1206293804u: key = 1513059568; break;
				case 1207971090u: key = 1513056458; break;
				case 1209251018u: key = 1513055365; break;
				case 1210383851u: key = 1513050951; break;
				case 1211516684u: key = 1512835571; break;
				case 1213090802u: key = 1512847819; break;
				case 1214473898u: key = 1512863150; break;
				case 1219821124u: key = 1513051852; break;
				case 1233024316u: key = 1513054010; break;
				case 1268723927u: key = 1513053637; break;
				case 1279571504u: key = 1513052096; break;
				case 1289912527u: key = 1513053676; break;
				case 1317580413u: key = 1513053691; break;
				case 1323692662u: key = 1513051078; break;
				case 1330461687u: key = 1513086678; break;
				case 1355287449u: key = 1513053417; break;
				case 1377310857u: key = 1512849475; break;
				case 1379614481u: key = 1512846384; break;
				case 1380231812u: key = 1512847614; break;
				case 1413975209u: key = 1513063046; break;
				case 1420546355u: key = 1513053710; break;
				case 1423488112u: key = 1512847355; break;
				case 1428414325u: key = 1513051373; break;
				case 1430640965u: key = 1513050243; break;
				case 1462048136u: key = 1513053386; break;
				case 1466648737u: key = 1513078556; break;
				case 1474294423u: key = 1513060349; break;
				case 1477407722u: key = 1513052151; break;
				case 1477452293u: key = 1513047888; break;
				case 1479414135u: key = 1513050358; break;
				case 1487098957u: key = 1513078588; break;
				case 1496468486u: key = 1513051093; break;
				case 1509211601u: key = 1513051764; break;
				case 1542024555u: key = 1513051012; break;
				case 1545789136u: key = 1512982979; break;
				case 1562518464u: key = 1513091377; break;
				case 1569418667u: key = 1513065864; break;
				case 1629677231u: key = 1512983000; break;
				case 1632789104u: key = 1513050256; break;
				case 1635096235u: key = 1513050708; break;
				case 1643411194u: key = 1513050423; break;
				case 1665070261u: key = 1512846847; break;
				case 1695058924u: key = 1513051046; break;
				case 1702111423u: key = 1512857802; break;
				case 1766083233u: key = 1513062476; break;
				case 1770775544u: key = 1513051920; break;
				case 1771842946u: key = 1512848485; break;
				case 1795259425u: key = 1513071027; break;
				case 1797863402u: key = 1513073320; break;
				case 1798537963u: key = 1513091360; break;
				case 1800112081u: key = 1513091348; break;
				case 1809966536u: key = 1513092837; break;
				case 1813533222u: key = 1512857216; break;
				case 1815363873u: key = 1513050933; break;
				case 1829186189u: key = 1513075894; break;
				case 1863842679u: key = 1513053393; break;
				case 1918284368u: key = 1513050479; break;
				case 1920514119u: key = 1512848418; break;
				case 1952504512u: key = 1513050426; break;
				case 1958830336u: key = 1513050972; break;
				case 1961755069u: key = 1513051995; break;
				case 1976490910u: key = 1512851858; break;
				case 1978013866u: key = 1512966041; break;
				case 1979316826u: key = 1513053740; break;
				case 1989698107u: key = 1513054780; break;
				case 1989733269u: key = 1513050745; break;
				case 1991736602u: key = 1513053219; break;
				case 1992519868u: key = 1513050494; break;
				case 2025653206u: key = 1513086939; break;
				case 2034236439u: key = 1513053345; break;
				case 2059260051u: key = 1513050712; break;
				case 2111105165u: key = 1513091404; break;
				case 2127186462u: key = 1512835297; break;
				case 2131063274u: key = 1513087165; break;
				case 2141013364u: key = 1513051319; break;
				// 2143020712u is the last label here that still fits in a signed 32-bit int, since
				// int.MaxValue is 2147483647.
				case 2143020712u: key = 1513058475; break;
				// From this label on, every value exceeds int.MaxValue. These labels only work
				// because the switch operates on the unsigned result of ComputeStringHash, as the
				// u suffixes show. Casting the hash to int before switching would make this label
				// and all those after it unreachable.
				case 2151469755u: key = 1513053496; break;
				case 2164309140u: key = 1513055976; break;
				case 2165009602u: key = 1513050776; break;
				case 2191266556u: key = 1513050137; break;
				case 2218771011u: key = 1513053642; break;
				case 2219818903u: key = 1513061663; break;
				case 2223556782u: key = 1513051339; break;
				case 2244589370u: key = 1513051891; break;
				case 2247736168u: key = 1513051748; break;
				case 2252740341u: key = 1513083802; break;
				case 2290484163u: key = 1513054059; break;
				case 2300405747u: key = 1513050936; break;
				case 2305307548u: key = 1513052115; break;
				case 2307926317u: key = 1513050992; break;
				case 2311128273u: key = 1513053762; break;
				case 2319433256u: key = 1512833791; break;
				case 2339366755u: key = 1513054088; break;
				case 2340704222u: key = 1513053291; break;
				case 2342265127u: key = 1513083638; break;
				case 2347024801u: key = 1513017542; break;
				case 2369337602u: key = 1513051959; break;
				case 2380529352u: key = 1513051353; break;
				case 2385508033u: key = 1513054166; break;
				case 2386938644u: key = 1513057603; break;
				case 2392804120u: key = 1513056673; break;
				case 2415550777u: key = 1513050862; break;
				case 2422782770u: key = 1513050700; break;
				case 2442354828u: key = 1513050927; break;
				case 2564013673u: key = 1513050237; break;
				case 2574792601u: key = 1513053364; break;
				case 2580104964u: key = 1513054115; break;
				case 2599823278u: key = 1513062452; break;
				case 2604231389u: key = 1512847337; break;
				case 2632123291u: key = 1512861813; break;
				case 2633020069u: key = 1513082731; break;
				case 2645672597u: key = 1513051784; break;
				case 2653089290u: key = 1513050514; break;
				case 2656709965u: key = 1513062439; break;
				case 2701713282u: key = 1512835853; break;
				case 2818000361u: key = 1512855383; break;
				case 2844202186u: key = 1513063062; break;
				case 2850975706u: key = 1513092719; break;
				case 2869993997u: key = 1512864193; break;
				case 2873555720u: key = 1513089870; break;
				case 2879007468u: key = 1513064174; break;
				case 2885211357u: key = 1512842954; break;
				case 2889194853u: key = 1513062765; break;
				case 2907980824u: key = 1513019291; break;
				case 2918126872u: key = 1513050882; break;
				case 2918480805u: key = 1513050827; break;
				case 2931049365u: key = 1513054066; break;
				case 2934105817u: key = 1513053651; break;
				case 2940836326u: key = 1513050502; break;
				case 2944525511u: key = 1513077589; break;
				case 2976845991u: key = 1513072322; break;
				case 2978273213u: key = 1513060533; break;
				case 2982579874u: key = 1513051858; break;
				case 2987171172u: key = 1513052030; break;
				case 2988033816u: key = 1513051839; break;
				case 3009669186u: key = 1513050295; break;
				case 3024840459u: key = 1513078123; break;
				case 3027043162u: key = 1513052008; break;
				case 3060808458u: key = 1513078202; break;
				case 3064570446u: key = 1513051798; break;
				case 3075058468u: key = 1513056480; break;
				case 3076032687u: key = 1513054191; break;
				case 3080070398u: key = 1513071751; break;
				case 3103714051u: key = 1512846824; break;
				case 3104697662u: key = 1513050570; break;
				case 3123124719u: key = 1513054087; break;
				case 3134984681u: key = 1513075537; break;
				case 3140176888u: key = 1513052082; break;
				case 3143123291u: key = 1512833739; break;
				case 3146566444u: key = 1513051390; break;
				case 3158412736u: key = 1513053538; break;
				case 3162018625u: key = 1513078225; break;
				case 3179013341u: key = 1513051878; break;
				case 3190065193u: key = 1513054109; break;
				case 3220866424u: key = 1513054170; break;
				case 3222007936u: key = 1512994373; break;
				case 3224209225u: key = 1513053267; break;
				case 3235391367u: key = 1513050673; break;
				case 3238785555u: key = 1512994389; break;
				case 3242461418u: key = 1513053487; break;
				case 3253401229u: key = 1513062603; break;
				case 3255563174u: key = 1512973970; break;
				case 3264781005u: key = 1513052142; break;
				case 3272340793u: key = 1512980394; break;
				case 3276655538u: key = 1512846343; break;
				case 3289118412u: key = 1512987307; break;
				case 3299722869u: key = 1513054159; break;
				case 3304671587u: key = 1513062768; break;
				case 3306744842u: key = 1513058673; break;
				case 3322673650u: key = 1512994742; break;
				case 3335332236u: key = 1513050319; break;
				case 3339451269u: key = 1512982751; break;
				case 3356228888u: key = 1512994750; break;
				case 3370894644u: key = 1513053445; break;
				case 3373006507u: key = 1512998431; break;
				case 3388257735u: key = 1513051911; break;
				case 3389784126u: key = 1512994265; break;
				case 3392145323u: key = 1513054025; break;
				case 3406561745u: key = 1512993842; break;
				case 3413371114u: key = 1513054140; break;
				case 3423339364u: key = 1512993850; break;
				case 3440116983u: key = 1512991810; break;
				// Two different strings can produce the same 32-bit hash. Reaching this case
				// therefore only means name may be the listed entry, and the comparison after the
				// switch settles it. A foreign string that happens to hash to 3453231327u still
				// ends in false.
				case 3453231327u: key = 1513085991; break;
				case 3456894602u: key = 1512981740; break;
				case 3458160304u: key = 1513088938; break;
				case 3473672221u: key = 1513022605; break;
				case 3476087315u: key = 1513050983; break;
				case 3485989871u: key = 1513065901; break;
				case 3490449840u: key = 1512994349; break;
				case 3492353034u: key = 1513081376; break;
				case 3504140443u: key = 1512851846; break;
				case 3507227459u: key = 1512991442; break;
				case 3509173160u: key = 1513050899; break;
				case 3524005078u: key = 1512983319; break;
				case 3540782697u: key = 1512991402; break;
				case 3543355588u: key = 1513050598; break;
				case 3557560316u: key = 1513010179; break;
				case 3573187696u: key = 1513054035; break;
				case 3574337935u: key = 1512964928; break;
				case 3577057898u: key = 1512863799; break;
				case 3591115554u: key = 1512988249; break;
				case 3607893173u: key = 1512987189; break;
				case 3615340775u: key = 1513056423; break;
				case 3635413314u: key = 1513053727; break;
				case 3684493371u: key = 1513072759; break;
				case 3686366637u: key = 1513054494; break;
				case 3688814324u: key = 1512863803; break;
				case 3691781268u: key = 1513019732; break;
				case 3708558887u: key = 1512994397; break;
				case 3715457417u: key = 1513088441; break;
				case 3723658806u: key = 1513053630; break;
				case 3739999140u: key = 1513051271; break;
				case 3742114125u: key = 1513005666; break;
				case 3758891744u: key = 1513053307; break;
				case 3772216453u: key = 1513088343; break;
				case 3775669363u: key = 1512984223; break;
				case 3792446982u: key = 1512984139; break;
				case 3806647739u: key = 1513063673; break;
				case 3809224601u: key = 1512982743; break;
				case 3813239489u: key = 1513050172; break;
				case 3824057764u: key = 1513051937; break;
				case 3826002220u: key = 1513019912; break;
				case 3834269720u: key = 1513060829; break;
				case 3846717740u: key = 1512848595; break;
				case 3848288996u: key = 1513056726; break;
				case 3852498143u: key = 1513069173; break;
				case 3859557458u: key = 1512983351; break;
				case 3876335077u: key = 1512982727; break;
				case 3880311349u: key = 1513050626; break;
				case 3886196380u: key = 1513050335; break;
				case 3893112696u: key = 1512983335; break;
				case 3896403619u: key = 1512834157; break;
				case 3902055289u: key = 1513050878; break;
				case 3909890315u: key = 1512983359; break;
				case 3926667934u: key = 1513053299; break;
				case 3929185429u: key = 1513051118; break;
				case 3933747818u: key = 1513050844; break;
				case 3943445553u: key = 1512982695; break;
				case 3954272004u: key = 1513053758; break;
				case 3960223172u: key = 1513022621; break;
				case 3971587521u: key = 1513050409; break;
				case 3975184120u: key = 1513051711; break;
				case 3977000791u: key = 1512983327; break;
				case 3993778410u: key = 1512982481; break;
				case 4010556029u: key = 1513022597; break;
				case 4018823297u: key = 1513054204; break;
				case 4027333648u: key = 1513030647; break;
				case 4028358905u: key = 1512834267; break;
				case 4037194951u: key = 1513060356; break;
				case 4043461479u: key = 1513053811; break;
				case 4044111267u: key = 1513053251; break;
				case 4060888886u: key = 1513022645; break;
				case 4075356123u: key = 1513051058; break;
				case 4077666505u: key = 1512983311; break;
				case 4083465535u: key = 1513053779; break;
				case 4091599550u: key = 1513050202; break;
				case 4094444124u: key = 1513022613; break;
				case 4111221743u: key = 1513053259; break;
				case 4119169637u: key = 1513074995; break;
				case 4127999362u: key = 1512982703; break;
				case 4137302788u: key = 1513077899; break;
				case 4140848382u: key = 1513077842; break;
				case 4144776981u: key = 1513019952; break;
				case 4149348563u: key = 1513082087; break;
				case 4149934955u: key = 1513051129; break;
				case 4160372143u: key = 1513050125; break;
				case 4186101516u: key = 1513051678; break;
				case 4195590642u: key = 1512834222; break;
				case 4219296573u: key = 1513051124; break;
				case 4228665076u: key = 1512983303; break;
				case 4236940919u: key = 1512851894; break;
				case 4242345164u: key = 1513053612; break;
				case 4245442695u: key = 1513027117; break;
				case 4248779197u: key = 1513053215; break;
				case 4272119581u: key = 1513086104; break;
				case 4278997933u: key = 1513053275; break;
				case 4279247785u: key = 1513050661; break;
				case 4284375201u: key = 1513052034; break;
				// 4287898693u is the highest label, still below uint.MaxValue of 4294967295, so
				// every label is a valid unsigned 32-bit hash.
				case 4287898693u: key = 1513050135; break;
				// Most strings end here: any hash without a label returns false at once. In that
				// case am.bkj is never called, and key is never read.
				default:
					return false;
			}
			// A hash match alone is not enough, so this comparison confirms it. C# string equality
			// compares ordinally and is case-sensitive. A name that differs from the listed entry
			// by case, by trailing spaces or by any other character returns false, even when its
			// hash landed on a label.
			return name == am.bkj( key );
		}
	}
}
