/*
 * Defines the store catalogue handed to the Soomla store: one coin currency, a lifetime no-ads
 * good bought with coins, one cars category and 25 equippable cars. Each item is built once in a
 * static field, and the IStoreAssets methods return arrays of those same instances. Each car's id
 * string serves as its item id, as its name and, for cars sold through the market, as its market
 * product id. Renaming an id therefore changes what the store and the market look up.
 */
using Soomla.Store;
using System.Collections.Generic;

public class SoomlaAssets : Soomla.Store.IStoreAssets {
	// Coins ID
    private const string COINS_ID = "coins";
	
	// Cars default
	public const string DEFAULT_CAR = "cars.car101";
	
	//Cars IDS
    public const string CAR_101_ID = "cars.car101";
    /// <summary>
    /// Each car id appears in three places: the CARS_CATEGORY list, its own EquippableVG field, and
    /// GetGoods. A new car needs all three, or it will be missing from the category or from the
    /// goods.
    /// </summary>
    public const string CAR_102_ID = "cars.car102";
    public const string CAR_103_ID = "cars.car103";
    public const string CAR_104_ID = "cars.car104";
    
    /// <summary>
    /// The ids come in groups by hundreds: the 1xx and 4xx groups hold four cars each, the 2xx and
    /// 3xx groups six each, and the 5xx group five, for 4+6+6+4+5 = 25 cars.
    /// </summary>
    public const string CAR_201_ID = "cars.car201";
    public const string CAR_202_ID = "cars.car202";
    public const string CAR_203_ID = "cars.car203";
    public const string CAR_204_ID = "cars.car204";
    public const string CAR_205_ID = "cars.car205";
    public const string CAR_206_ID = "cars.car206";
    
    public const string CAR_301_ID = "cars.car301";
    public const string CAR_302_ID = "cars.car302";
    public const string CAR_303_ID = "cars.car303";
    public const string CAR_304_ID = "cars.car304";
    public const string CAR_305_ID = "cars.car305";
    public const string CAR_306_ID = "cars.car306";
    
    public const string CAR_401_ID = "cars.car401";
    public const string CAR_402_ID = "cars.car402";
    public const string CAR_403_ID = "cars.car403";
    public const string CAR_404_ID = "cars.car404";
	
    public const string CAR_501_ID = "cars.car501";
    public const string CAR_502_ID = "cars.car502";
    public const string CAR_503_ID = "cars.car503";
    public const string CAR_504_ID = "cars.car504";
    public const string CAR_505_ID = "cars.car505";
	
	
    /** Virtual Currencies **/
    public static VirtualCurrency COINS = new VirtualCurrency(
        "Coin", 										// name
        "Coin currency", 								// description
        COINS_ID 										// item id
    );
	
    // Virtual Goods
    public static VirtualGood NO_ADS = new LifetimeVG(
    	"No Ads",										// name
		"No More Ads!",									// description
		"no_ads_ID",									//item id
		new PurchaseWithVirtualItem(COINS_ID, 10000000)	// the way this virtual good is purchased
		);
		
	// Virtual Categories
	public static VirtualCategory CARS_CATEGORY = new VirtualCategory(
			"cars",
			new List<string> {
				//IDS of all cars
	    		CAR_101_ID,
			    CAR_102_ID,
			    CAR_103_ID,
			    CAR_104_ID,
			    
			    CAR_201_ID,
			    CAR_202_ID,
			    CAR_203_ID,
			    CAR_204_ID,
			    CAR_205_ID,
			    CAR_206_ID,
			    
			    CAR_301_ID,
			    CAR_302_ID,
			    CAR_303_ID,
			    CAR_304_ID,
			    CAR_305_ID,
			    CAR_306_ID,
			    
			    CAR_401_ID,
			    CAR_402_ID,
			    CAR_403_ID,
			    CAR_404_ID,
			    
			    CAR_501_ID,
			    CAR_502_ID,
			    CAR_503_ID,
			    CAR_504_ID,
			    CAR_505_ID,
			});
	
    // Cars
    public static EquippableVG CAR_101 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_101_ID,
    	"",
		CAR_101_ID,
    	new PurchaseWithVirtualItem(COINS_ID, 0)
		);
		
	/// <summary>
	/// From here on, every car is a market purchase whose product id equals its item id. CAR_101,
	/// above, costs 0 coins instead and matches DEFAULT_CAR. CATEGORY equipping ties equipping to
	/// the cars category, so one car in it is equipped at a time.
	/// </summary>
	public static EquippableVG CAR_102 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_102_ID, 
    	"",
    	CAR_102_ID, 
    	new PurchaseWithMarket(CAR_102_ID, 0.99)
    	);
    	
    public static EquippableVG CAR_103 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_103_ID, 
    	"",
    	CAR_103_ID, 
    	new PurchaseWithMarket(CAR_103_ID, 0.99)
    	);
    
    public static EquippableVG CAR_104 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_104_ID, 
    	"",
    	CAR_104_ID, 
    	new PurchaseWithMarket(CAR_104_ID, 0.99)
    	);
    	
    public static EquippableVG CAR_201 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_201_ID, 
    	"",
    	CAR_201_ID, 
    	new PurchaseWithMarket(CAR_201_ID, 0.99)
    	);
    	
    public static EquippableVG CAR_202 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_202_ID, 
    	"",
    	CAR_202_ID, 
    	new PurchaseWithMarket(CAR_202_ID, 0.99)
    	);
    	
    public static EquippableVG CAR_203 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_203_ID, 
    	"",
    	CAR_203_ID, 
    	new PurchaseWithMarket(CAR_203_ID, 0.99)
    	);
    	
	public static EquippableVG CAR_204 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_204_ID, 
    	"",
    	CAR_204_ID, 
    	new PurchaseWithMarket(CAR_204_ID, 0.99)
    	);
    	
	public static EquippableVG CAR_205 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_205_ID, 
    	"",
    	CAR_205_ID, 
    	new PurchaseWithMarket(CAR_205_ID, 0.99)
    	);
    	
    	
    public static EquippableVG CAR_206 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_206_ID, 
    	"",
    	CAR_206_ID, 
    	new PurchaseWithMarket(CAR_206_ID, 0.99)
    	);
    	
    	
    public static EquippableVG CAR_301 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_301_ID, 
    	"",
    	CAR_301_ID, 
    	new PurchaseWithMarket(CAR_301_ID, 0.99)
    	);
    	
    	
    public static EquippableVG CAR_302 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_302_ID, 
    	"",
    	CAR_302_ID, 
    	new PurchaseWithMarket(CAR_302_ID, 0.99)
    	);
    	

    public static EquippableVG CAR_303 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_303_ID, 
    	"",
    	CAR_303_ID, 
    	new PurchaseWithMarket(CAR_303_ID, 0.99)
    	);
    	
    	
    public static EquippableVG CAR_304 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_304_ID, 
    	"",
    	CAR_304_ID, 
    	new PurchaseWithMarket(CAR_304_ID, 0.99)
    	);
    	

    public static EquippableVG CAR_305 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_305_ID, 
    	"",
    	CAR_305_ID, 
    	new PurchaseWithMarket(CAR_305_ID, 0.99)
    	);
    	
    public static EquippableVG CAR_306 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_306_ID, 
    	"",
    	CAR_306_ID, 
    	new PurchaseWithMarket(CAR_306_ID, 0.99)
    	);
    	
    public static EquippableVG CAR_401 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_401_ID, 
    	"",
    	CAR_401_ID, 
    	new PurchaseWithMarket(CAR_401_ID, 0.99)
    	);
    	
    	
    public static EquippableVG CAR_402 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_402_ID, 
    	"",
    	CAR_402_ID, 
    	new PurchaseWithMarket(CAR_402_ID, 0.99)
    	);
    	
    
    public static EquippableVG CAR_403 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_403_ID, 
    	"",
    	CAR_403_ID, 
    	new PurchaseWithMarket(CAR_403_ID, 0.99)
    	);
    	

    public static EquippableVG CAR_404 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_404_ID, 
    	"",
    	CAR_404_ID, 
    	new PurchaseWithMarket(CAR_404_ID, 0.99)
    	);
    	
    /// <summary>
    /// The 5xx group is priced at 1.99 in the market, while every earlier market car costs 0.99.
    /// </summary>
    public static EquippableVG CAR_501 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_501_ID, 
    	"",
    	CAR_501_ID, 
    	new PurchaseWithMarket(CAR_501_ID, 1.99)
    	);
    	

    public static EquippableVG CAR_502 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_502_ID, 
    	"",
    	CAR_502_ID, 
    	new PurchaseWithMarket(CAR_502_ID, 1.99)
    	);
    	
    	
    public static EquippableVG CAR_503 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_503_ID, 
    	"",
    	CAR_503_ID, 
    	new PurchaseWithMarket(CAR_503_ID, 1.99)
    	);
    	
    
    public static EquippableVG CAR_504 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_504_ID, 
    	"",
    	CAR_504_ID, 
    	new PurchaseWithMarket(CAR_504_ID, 1.99)
    	);

    public static EquippableVG CAR_505 = new EquippableVG(
    	EquippableVG.EquippingModel.CATEGORY,
    	CAR_505_ID, 
    	"",
    	CAR_505_ID, 
    	new PurchaseWithMarket(CAR_505_ID, 1.99)
    	);
    		
    /// <summary>
    /// Catalogue version reported to the store. It is the constant 1, so editing the goods here
    /// does not change it.
    /// </summary>
    public int GetVersion() {
        return 1;
    }
    
    /// <summary>
    /// Returns a new array on each call, holding only COINS. NO_ADS and CAR_101 are priced in this
    /// currency, at 10,000,000 and 0 coins.
    /// </summary>
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{COINS};
    }

    /// <summary>
    /// NO_ADS comes first, then all 25 cars in id order, CAR_101 included, for 26 entries. The
    /// order matches the CARS_CATEGORY list.
    /// </summary>
    public VirtualGood[] GetGoods() {
        return new VirtualGood[]{
    		NO_ADS,
    		CAR_101,
    		CAR_102,
		    CAR_103,
		    CAR_104,
		    CAR_201,
		    CAR_202,
		    CAR_203,
		    CAR_204,
		    CAR_205,
		    CAR_206,
		    CAR_301,
		    CAR_302,
		    CAR_303,
		    CAR_304,
		    CAR_305,
		    CAR_306,
		    CAR_401,
		    CAR_402,
		    CAR_403,
		    CAR_404,
		    CAR_501,
		    CAR_502,
		    CAR_503,
		    CAR_504,
		    CAR_505
        };
    }
    
    /// <summary>
    /// Empty array: the catalogue sells no coin packs.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        return new VirtualCurrencyPack[]{ };
    }
    
    /// <summary>
    /// Only the cars category is returned; NO_ADS belongs to no category.
    /// </summary>
    public VirtualCategory[] GetCategories() {
        return new VirtualCategory[]{CARS_CATEGORY };
    }
}
