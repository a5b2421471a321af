/*
 * Holds item data and drives one item icon. Static helpers build the item table from 36 JSON
 * resources: 12 families with three tiers each. They then query GameManager's saved item list as a
 * flat list, where family commonID occupies indexes (commonID-1)*3 through (commonID-1)*3+2. Every
 * lookup depends on that grouping and order staying intact. Instance methods ease the icon's scale
 * in Update and set child images and texts found by fixed child names.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Record for one item tier, loaded from JSON and kept in user data. Level is 1-based, and
/// ItemDirector subtracts 1 from it to index frame, base and gauge sprites.
/// </summary>
public class ItemInfo{
    public int      id;
    public int      commonID;
    public string   name;
    public string   description;
    public int      level;
    public int      attack;
    public int      rarity;
    public int      dropWeight;
    public string   texturePath;
    public bool     isHave;
    public bool     isEquip;
    public bool     isMain;
    public bool     isNew;
    public int      useCount;
    public int      nowExp;
    public int      nextExp;
    public string   se;
}

public class ItemController : MonoBehaviour {
    public  int     id =-1;
    /// <summary>
    /// One-shot scale requests consumed by Update; each flag clears itself once the scale snaps to
    /// its target.
    /// </summary>
    public  bool    isScaleUp;
    public  bool    isScaleDown;
    public  bool    isUse = true;
    
    [SerializeField]
    public  Sprite   activeFrame;
    [SerializeField]
    public  Sprite[] nomalFrame;
    [SerializeField]
    public  Sprite[] nomalBase;
    [SerializeField]
    public  Sprite   disabledBase;
    
    void Update()
    {
        // Each frame covers 10% of the remaining gap toward 1.2. Starting from 1.0, the gap
        // shrinks 0.2, 0.18, 0.162 and so on, and passes the 1.15 threshold on the 14th frame,
        // where the scale snaps to exactly 1.2.
        if( isScaleUp ){
            RectTransform rt = transform.GetComponent<RectTransform>();
            rt.localScale = new Vector2(Mathf.Lerp( rt.localScale.x, 1.2f, 0.1f ),Mathf.Lerp( rt.localScale.y, 1.2f, 0.1f ));
                
            if( rt.localScale.x >= 1.15f ){
                rt.localScale = new Vector2( 1.2f,1.2f);
                isScaleUp = false;
            }
        }

        // Same easing toward 1.0; the flag clears and the scale snaps only once x is at or below
        // 0.95.
        if( isScaleDown ){
            RectTransform rt = transform.GetComponent<RectTransform>();
            rt.localScale = new Vector2(Mathf.Lerp( rt.localScale.x, 1.0f, 0.1f ),Mathf.Lerp( rt.localScale.y, 1.0f, 0.1f ));
                
            if( rt.localScale.x <= 0.95f ){
                rt.localScale = new Vector2( 1.0f,1.0f);
                isScaleDown = false;
            }

        }
    }
    
    /// <summary>
    /// Family i+1 and tier j+1 are read from "Item/json/0{family}_{tier}", so the list is ordered
    /// family by family with tiers 1 to 3 together, which is the layout every lookup below relies
    /// on. A null read adds a null entry instead of being skipped, which keeps positions aligned.
    /// </summary>
    public static List<ItemInfo> InitData(){
        List<ItemInfo>  list  = new List<ItemInfo>();
        Dictionary<string, object>  obj;
        ItemInfo        info  = null;

        for( int i=0; i < 12; i++){
            for( int j=0; j < 3; j++){
                obj = JsonReader.Read("Item/json/0"+(1+i)+"_"+(j+1));
                info = CreateData( obj );
                list.Add( info );
            }
        }

        return list;
    }
    
    /// <summary>
    /// Numeric fields are unboxed as long, so each must be stored in the dictionary as a boxed
    /// long. Any other boxed type, or a missing key, throws. Values are then narrowed to int.
    /// </summary>
    public static ItemInfo CreateData( Dictionary<string, object>  json ){
        if( json == null ){
            return null;
        }
        ItemInfo        data = new ItemInfo();
        
        long            _ID = (long)json[ "id" ];
        long            _commonID = (long)json[ "common_id" ];
        long            _level = (long)json[ "level" ];
        long            _attack = (long)json[ "attack" ];
        long            _rarity = (long)json[ "rarity" ];
        long            _dropWeight = (long)json[ "drop_weight" ];
        long            _isHave  = (long)json[ "is_have" ];
        long            _isEquip = (long)json[ "is_equip" ];
        long            _isMain  = (long)json[ "is_main" ];
        long            _useCount= (long)json[ "use_count" ];
        long            _nowExp  = (long)json[ "now_exp" ];
        long            _nextExp = (long)json[ "next_exp" ];

        data.id             = (int)_ID;
        data.commonID       = (int)_commonID;
        data.name           = (string)json[ "name" ];
        data.level          = (int)_level;
        data.attack         = (int)_attack;
        data.rarity         = (int)_rarity;
        data.dropWeight     = (int)_dropWeight;
        // Flags are stored as numbers, and only exactly 1 counts as true, so 0, 2 or -1 all give
        // false.
        if( _isHave == 1 ){
            data.isHave        = true;
        }else{
            data.isHave        = false;
        }

        if( _isEquip == 1 ){
            data.isEquip       = true;
        }else{
            data.isEquip       = false;
        }

        if( _isMain == 1 ){
            data.isMain        = true;
        }else{
            data.isMain        = false;
        }
        data.texturePath    = (string)json[ "texture" ];
        data.useCount       = (int)_useCount;
        data.nowExp         = (int)_nowExp;
        data.nextExp        = (int)_nextExp;
        data.se             = (string)json[ "se" ];
        // Freshly loaded data never starts as new; description is left unset here.
        data.isNew          = false;

        
        return data;
    }

    // commonIDと一致する最も進んでいる武器のLvを取得
    public static int GetItemLv( int id )
    {
        // Returns the 0-based position of the highest owned tier in family id, scanning all three
        // so a later owned tier overrides earlier ones. For example, owned [true, true, false]
        // gives 1. Both nothing owned and only the first tier owned give 0.
        GameManager gm = GameManager.sharedInstance;
        int         num= ( id -1) * 3;
        int         level = 0;

        for( int j=0; j < 3; j++){
            if( gm.uData.item[num+j].isHave ){
                level = j;
            }
        }

        return level;
    }

    // commonIDと一致したItemリストを返却する
    public static ItemInfo[] GetCommonItems( int commonID ){
        // The array holds references into gm.uData.item, so changes made through it reach the
        // saved list. commonID 1 maps to indexes 0 to 2, and commonID 4 to 9 to 11.
        GameManager   gm = GameManager.sharedInstance;
        ItemInfo[]    items = new ItemInfo[3];

        for( int i=0; i < 3; i++ ){
            items[i] = gm.uData.item[((commonID-1)*3)+i];
        }

        return items;
    }

    // commonIDとLvが一致する武器を取得
    public static ItemInfo GetCommonItem( int commonID, int lv )
    {
        GameManager   gm = GameManager.sharedInstance;
        ItemInfo      item  = new ItemInfo();

        // lv is 1-based here, for example commonID 2 and lv 3 read index (1*3)+3-1 = 5. lv must be
        // 1 to 3 to stay inside the family.
        item = gm.uData.item[((commonID-1)*3)+lv-1];

        return item;
    }
    
    // commonIDごとにisEquipなものを抜き出す
    public static List<ItemInfo> GetEquipItems(){
        GameManager     gm = GameManager.sharedInstance;
        List<ItemInfo>  items = new List<ItemInfo>();
        
        // Steps through the list three at a time, taking the commonID from the first entry of each
        // group. The result holds at most one item per family, the lowest equipped tier; families
        // with nothing equipped are left out.
        for( int i=0; i < gm.uData.item.Count; i+=3 ){
            int commonID = gm.uData.item[i].commonID;
            ItemInfo[] comItems = GetCommonItems( commonID );
            int        num = -1;

            for( int index=0; index < comItems.Length; index++ ){
                if( comItems[index].isEquip ){
                    num = index;
                    break;
                }
            }

            if( num != -1 ){
                ItemInfo item = comItems[num];
                items.Add( item );
            }
        }

        return items;
    }
    

    // dropされた武器からメインアイテムを返却
    public static ItemInfo GetDropItemToMainItem( int commonID ){
        ItemInfo        item = new ItemInfo();
        ItemInfo[]      commonItems = GetCommonItems( commonID );
        int             num = -1;

        // Returns the first tier flagged isMain in the family, or null when none is.
        for( int i=0; i < commonItems.Length; i++ ){
            if( commonItems[i].isMain ){
                num = i;
                break;
            }
        }

        if( num != -1 ){
            item = commonItems[num];
        }else{
            item = null;
        }
        return item;
    }


    // commonIDから、所持しているものの次に位置する未所持のノードを返却
    public static ItemInfo GetNextLevelItem( int commonID ){
        ItemInfo        item = new ItemInfo();
        ItemInfo[]      commonItems = GetCommonItems( commonID );
        int             num = -1;

        // Returns the first unowned tier: owned [true, false, false] stops at i=1, num=0, and
        // returns tier index 1. When tier 1 is unowned (num becomes -1) or all three are owned
        // (the loop never breaks), the result is null.
        for( int i=0; i < commonItems.Length; i++ ){
            if( !commonItems[i].isHave ){
                num = i-1;
                break;
            }
        }

        if( num != -1 ){
            if( num != 2 ){
                item = commonItems[num+1];
            }else{
                item = null;
            }
        }else{
            item = null;
        }

        return item;
    }

    public void SetTexture( string path ){
        // The child must exist and carry an Image, because FindChild returns null when no child
        // has that name.
        transform.FindChild("Img_Item").GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// objPath may be a nested path such as "Icon/Img_Item", which is what ItemDirector passes.
    /// </summary>
    public void SetTexture( string path, string objPath ){
        transform.FindChild(objPath).GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
    }

    public void SetLevel( int lv ){
        // Shows text such as "Lv.3".
        transform.FindChild("Txt_Lv").GetComponent<Text>().text = "Lv."+lv;
    }

    public void SetUseCount( int count ){
        transform.FindChild("Txt_Count").GetComponent<Text>().text = count.ToString();
    }
}
