/*
 * Builds JSON requests for mail, coupon and user-data backup or restore, sends them through
 * MadDaeriRest.Instance.post with a numeric id, and handles every reply in Ack_Result. Each
 * request method detaches and reattaches Ack_Result to OnDaeriResponse before posting, and
 * Ack_Result detaches itself again when a reply arrives. The id then selects how the JSON is read
 * and which game state, save data or popups change. Backup encrypts the data before sending and
 * restore decrypts the reply, both through Encrypt, and restore reuses the uid saved in _uuid when
 * its reply comes back.
 */
using UnityEngine;
using System.Text;

using Data;
using JsonFx.Json;

public class NetWorkManager : MonoBehaviour {

    public static NetWorkManager instance;

    /// <summary>
    /// Values equal the ids passed to server.post, which Ack_Result compares against: getMailList
    /// is 0, and the rest follow in order up to userDataRestore at 5.
    /// </summary>
    public enum Req_Type
    {
        getMailList = 0,
        sendMailList,
        delMail,
        confirmCoupon,
        userDataBackup,
        userDataRestore
    }

    /// <summary>
    /// Remembered by Req_userDataRestore and applied with Native_Brige.SetUUID only when the
    /// restore reply succeeds.
    /// </summary>
    string _uuid;

    public string developer_PayLoad;

     

    void Awake()
    {
        instance = this;
    }
	

    public void requestGetMailList()
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        // Removing before adding keeps Ack_Result attached once, even if an earlier request's
        // handler is still subscribed.
        server.OnDaeriResponse -= Ack_Result;
        server.OnDaeriResponse += Ack_Result;

        // Requests the first page of up to 10 mails for this device's UUID.
        Data.MailList myData = new Data.MailList
        {
            userId = Native_Brige.GetUUID(),
            listCount = 10,
            page = 1
        };

        string bodyData = JsonFx.Json.JsonWriter.Serialize(myData);

        server.post(0, "getMailList", bodyData);
    }

    public void requestDeleteMail(string delmailid)
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        server.OnDaeriResponse -= Ack_Result;
        server.OnDaeriResponse += Ack_Result;

        Data.Del_Mail myData = new Data.Del_Mail
        {
            mailId = delmailid
        };

        string bodyData = JsonFx.Json.JsonWriter.Serialize(myData);

        // Id 2 matches Req_Type.delMail.
        server.post(2, "deleteMail", bodyData);
    }

    public void requestSendMail()
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        server.OnDaeriResponse -= Ack_Result;
        server.OnDaeriResponse += Ack_Result;

        Data.Item_info item = new Data.Item_info
        {
            type = 3,
            grade = 0,
            value = 100000
        };

        Data.Send_MailList myData = new Data.Send_MailList();
        myData.senderName = "user2";
        myData.reciverId = "user1";
        myData.message = "send mail test!!!!";
        // The item is serialized on its own and stored as a string, so the request body holds JSON
        // text nested inside a string field.
        string itemData = JsonFx.Json.JsonWriter.Serialize(item);
        myData.item = itemData;


        string bodyData = JsonFx.Json.JsonWriter.Serialize(myData);

        server.post(1, "sendMail", bodyData);
    }

    public void Req_confirmCoupon(string coupon)
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        server.OnDaeriResponse -= Ack_Result;
        server.OnDaeriResponse += Ack_Result;

        Data.Req_Coupon myData = new Data.Req_Coupon
        {
            coupon = coupon,
            userId = Native_Brige.GetUUID()
        };

        string bodyData = JsonFx.Json.JsonWriter.Serialize(myData);

        server.post(3, "confirmCoupon", bodyData);
    }

    public void Req_userDataBackup(string data)
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        server.OnDaeriResponse -= Ack_Result;
        server.OnDaeriResponse += Ack_Result;

        // UTF-8 bytes are encrypted, then Base64 encoded for the JSON body; an empty string makes
        // EncryptByteArray return null, which Convert.ToBase64String rejects with an exception.
        string encryptData = System.Convert.ToBase64String(Encrypt.EncryptByteArray(System.Text.Encoding.UTF8.GetBytes(data)));

        Data.Req_DataBackup myData = new Data.Req_DataBackup
        {
            uid = Native_Brige.GetUUID(),
            data = encryptData
        };

        string bodyData = JsonFx.Json.JsonWriter.Serialize(myData);

        server.post(4, "userDataBackup", bodyData);
    }

    public void Req_userDataRestore(string uuid)
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        server.OnDaeriResponse -= Ack_Result;
        server.OnDaeriResponse += Ack_Result;

        Data.Req_DataRestore myData = new Data.Req_DataRestore
        {
            uid = uuid
        };

        string bodyData = JsonFx.Json.JsonWriter.Serialize(myData);
        // Kept until the reply so the restored account's uid can be set on success.
        _uuid = uuid;
        server.post(5, "userDataRestore", bodyData);
    }

    public void Ack_Result(int id, string resJson)
    {
        MadDaeriRest server = MadDaeriRest.Instance;
        // Detaching here means a later reply is handled only if a request method has attached
        // Ack_Result again.
        server.OnDaeriResponse -= Ack_Result;

        switch (id)
        {
            case (int)Req_Type.getMailList:
                {
                    // Each mail's item is credited as gold and the mail is deleted; e.g. two mails
                    // with items "100" and "250" raise MyGold by 350 and post two deleteMail
                    // requests.
                    Rev_mailList mailList = JsonFx.Json.JsonReader.Deserialize<Rev_mailList>(resJson);

                    for (int i = 0; i < mailList.result.Count; i++)
                    {
                        // Parsed before any change, so a non-numeric item throws here before its
                        // mail is deleted or gold added.
                        int itemvalue = int.Parse(mailList.result[i].item);
                        // requestDeleteMail reattaches Ack_Result, so the delete replies are still
                        // handled after this handler detached itself.
                        requestDeleteMail(mailList.result[i].mailId);
                        GameManager.Instance.m_GameData.MyGold += itemvalue;
                        // Saved after each mail, so gold already credited stays stored if a later
                        // mail fails to parse.
                        SecurityPlayerPrefs.SetInt("MyGold", GameManager.Instance.m_GameData.MyGold);
                    }
                
                    break;
                }

            case (int)Req_Type.sendMailList:
                {
                    Rev_sendMail sendMail = JsonFx.Json.JsonReader.Deserialize<Rev_sendMail>(resJson);
                 
                    break;
                }

            case (int)Req_Type.delMail:
                {
                    Rev_delMail delMail = JsonFx.Json.JsonReader.Deserialize<Rev_delMail>(resJson);
                 
                    break;
                }

            case (int)Req_Type.confirmCoupon:
                {
                    Ack_Coupon myCoupon = JsonFx.Json.JsonReader.Deserialize<Ack_Coupon>(resJson);
                  
                    // Detail 0 credits the coupon; 1, 2 and 3 write a localized message into the
                    // option popup's input field, and any other value changes nothing.
                    switch (myCoupon.detail)
                    {
                        case 0:
                            // The gold amount is stored on GameManager with a flag set rather than
                            // added to MyGold here.
                            GameManager.Instance.m_coupongold = int.Parse(myCoupon.item);
                            GameManager.Instance.m_coupongoldechk = true;
                            Popup_Manager.INSTANCE.popup_list[1].GetComponent<Parent_Pop>().MoveToBottom();
                            break;
                        case 1:
                            Popup_Manager.INSTANCE.popup_list[1].GetComponent<OptionPop>().lb_InputField.text = Singleton<TableDataManager>.Instance.GetLocalizeText(183);
                                  break;

                        case 2:
                            Popup_Manager.INSTANCE.popup_list[1].GetComponent<OptionPop>().lb_InputField.text = Singleton<TableDataManager>.Instance.GetLocalizeText(189);
                            break;

                        case 3:
                            Popup_Manager.INSTANCE.popup_list[1].GetComponent<OptionPop>().lb_InputField.text = Singleton<TableDataManager>.Instance.GetLocalizeText(182);
                            break;

                    }
                }

                break;
            case (int)Req_Type.userDataBackup:
                {
                    Loading.Instance.SetShow(false);

                    Ack_DataBackup backup_Data = JsonFx.Json.JsonReader.Deserialize<Ack_DataBackup>(resJson);

                    if (backup_Data.success == true)
                    {
                        // The notice is skipped while the Shop, SpecialItem or LevelFailChange
                        // popup is current, so those popups are not replaced.
                        if(Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.Shop && Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.SpecialItem && Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.LevelFailChange)
                        {
                            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
                            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(192),null);
                            Popup_Manager.INSTANCE.Popup_Push();
                        }

                        
                    }
                    else
                    {
                        if (Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.Shop && Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.SpecialItem && Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.LevelFailChange)
                        {
                            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
                            // The failure notice appends the fixed code "1013" to the localized
                            // text.
                            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(193) + "1013", null);
                            Popup_Manager.INSTANCE.Popup_Push();
                        }
                    }
                }
            break;
            case (int)Req_Type.userDataRestore:
                {
                    Loading.Instance.SetShow(false);

                    Ack_DataRestore restore_Data = DataManager.Deserialize<Ack_DataRestore>(resJson);

                    // Both success and a non-null detail are needed, since detail is the encrypted
                    // save that is decoded below.
                    if(restore_Data.success == true && restore_Data.detail != null)
                    {
                        Native_Brige.SetUUID(_uuid);

                        // Reverses Req_userDataBackup: Base64 decode, decrypt, then read as UTF-8
                        // JSON.
                        string decryptData = Encoding.UTF8.GetString(Encrypt.DecryptByteArray(System.Convert.FromBase64String(restore_Data.detail)));

                        GameManager.Instance.m_GameData = JsonReader.Deserialize<GameData>(decryptData);
                        // Writes the restored GameData into PlayerPrefs straight away, before the
                        // managers below are refreshed from it.
                        GameManager.Instance.m_GameData.SaveData_PlayerPrefs();

                        if(GameManager.Instance.m_GameData.AdsFreeChk)
                        {
                            // 광고 배너 비활성화
                            AdMob_Manager.Instance.AdMob_Banner_Destory();
                        }

                        // Called after m_GameData is replaced, so stage items, world map and food
                        // truck settings are rebuilt from the restored data.
                        StageItemManager.Instance.Init();
                        WorldMapUI.instance.MyDataSetting();
                        CarPortManager.Instance.MyFoodTruckSetting();

                        Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
                        Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(195), null);
                        Popup_Manager.INSTANCE.Popup_Push();
                    }
                    else
                    {
                        // Unlike backup, restore shows its notice whatever popup is current.
                        Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;

                        // The failure notice appends the fixed code "1023" to the localized text.
                        Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(196) + "1023", null);
                        Popup_Manager.INSTANCE.Popup_Push();
                    }

                }
            break;

        }
    }

    public void GameQuit()
    {
        Native_Brige.Application_Quit();
    }

}
