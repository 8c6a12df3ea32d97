// Stand-in for the game's server: mail boxes, coupons and backups kept in memory, on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

using Data;

public class GameServer
{
    Dictionary<string, int> coupons;
    HashSet<string> usedCoupons = new HashSet<string>();
    Dictionary<string, List<Rev_Mail>> mailBoxes = new Dictionary<string, List<Rev_Mail>>();
    Dictionary<string, string> backups = new Dictionary<string, string>();
    int lastMailId;
    HttpListener listener;

    public GameServer(Dictionary<string, int> coupons)
    {
        this.coupons = coupons;
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Thread thread = new Thread(Serve);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch
            {
                return;
            }

            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string api = context.Request.Url.AbsolutePath.Trim('/');
            object answer = context.Request.HttpMethod == "POST" ? Handle(api, body) : null;
            if (answer == null)
            {
                Console.WriteLine(context.Request.HttpMethod + " " + api + " not found");
                context.Response.StatusCode = 404;
            }
            else
            {
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }
    }

    object Handle(string api, string body)
    {
        switch (api)
        {
            case "getMailList":
            {
                MailList req = JsonConvert.DeserializeObject<MailList>(body);
                Console.WriteLine(api + " " + req.userId);
                return new Rev_mailList { result = Box(req.userId).Skip((req.page - 1) * req.listCount).Take(req.listCount).ToList() };
            }
            case "sendMail":
            {
                Send_MailList req = JsonConvert.DeserializeObject<Send_MailList>(body);
                Console.WriteLine(api + " " + req.reciverId);
                lastMailId++;
                Box(req.reciverId).Add(new Rev_Mail { mailId = lastMailId.ToString(), sender = req.senderName, message = req.message, confirmation = req.confirmation, item = req.item });
                return new Rev_sendMail { success = true };
            }
            case "deleteMail":
            {
                Del_Mail req = JsonConvert.DeserializeObject<Del_Mail>(body);
                Console.WriteLine(api + " mail " + req.mailId);
                return new Rev_delMail { success = mailBoxes.Values.Sum(box => box.RemoveAll(mail => mail.mailId == req.mailId)) > 0 };
            }
            case "confirmCoupon":
            {
                Req_Coupon req = JsonConvert.DeserializeObject<Req_Coupon>(body);
                Console.WriteLine(api + " " + req.userId + " " + req.coupon);
                if (!coupons.ContainsKey(req.coupon))
                {
                    return new Ack_Coupon { success = false, detail = 3 };
                }
                if (!usedCoupons.Add(req.userId + "\n" + req.coupon))
                {
                    return new Ack_Coupon { success = false, detail = 1 };
                }
                return new Ack_Coupon { success = true, detail = 0, item = coupons[req.coupon].ToString() };
            }
            case "userDataBackup":
            {
                Req_DataBackup req = JsonConvert.DeserializeObject<Req_DataBackup>(body);
                Console.WriteLine(api + " " + req.uid);
                backups[req.uid] = Convert.ToString(req.data);
                return new Ack_DataBackup { success = true };
            }
            case "userDataRestore":
            {
                Req_DataRestore req = JsonConvert.DeserializeObject<Req_DataRestore>(body);
                Console.WriteLine(api + " " + req.uid);
                string data;
                if (backups.TryGetValue(req.uid, out data))
                {
                    return new Ack_DataRestore { success = true, detail = data };
                }
                return new Ack_DataRestore { success = false };
            }
        }
        return null;
    }

    List<Rev_Mail> Box(string userId)
    {
        List<Rev_Mail> box;
        if (!mailBoxes.TryGetValue(userId, out box))
        {
            box = new List<Rev_Mail>();
            mailBoxes[userId] = box;
        }
        return box;
    }

    static void Main(string[] args)
    {
        Dictionary<string, int> coupons = new Dictionary<string, int>();
        for (int i = 1; i < args.Length; i++)
        {
            string[] pair = args[i].Split('=');
            coupons[pair[0]] = int.Parse(pair[1]);
        }

        int port = int.Parse(args[0]);
        new GameServer(coupons).Start(port);
        Console.WriteLine("Game server listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
