/*
 * Lets an outside test driver control the running game. StartAutoServer binds a TcpListener and
 * runs SGHttpServer.listen on its own thread; incoming JSON enters a static request queue through
 * AddRPCRequest, and RunRPCRequest drains it by invoking, through reflection, the public method
 * named by each request's action. Each action replies through AddRPCResponse into a queue guarded
 * by aLock, and GetRPCResponse spins until the reply with the wanted taskId appears. Actions
 * locate, click, type into and highlight UI objects, report positions, take screenshots, change
 * resources and make protocol calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.Threading;
using FF.Worker;
using TestCenter.UIAuto;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Src.SG;
using Assets.Src.SG.System;
using static Assets.Src.SG.System.ServerService;


namespace TestCenter.Services
{
    public class UniytUIAutoService
    {
        /// <summary>
        /// Port the listener is bound to; zero means none, and only then does StartAutoServer scan
        /// for a free port when TestManager supplies none.
        /// </summary>
        public int testPort;
        /// <summary>
        /// Set only after the server thread has started, cleared in StopAutoServer.
        /// </summary>
        private bool runningFlag;
        private static UniytUIAutoService ins = new UniytUIAutoService();
        /// <summary>
        /// Requests wait here until RunRPCRequest runs, so nothing is executed when AddRPCRequest
        /// returns.
        /// </summary>
        private static Queue<RequestData> RPCRequestQueue = new Queue<RequestData>();
        /// <summary>
        /// Read and written only inside lock(aLock).
        /// </summary>
        private static Queue<ResponseData> RPCResponseQueue = new Queue<ResponseData>();
        /// <summary>
        /// Request saved by Highlight; _Highlight uses it to find the object again and then clears
        /// it.
        /// </summary>
        private RequestData highlightObj;

        public static object aLock = new object();
        TcpListener listener;

        private UniytUIAutoService()
        {
            runningFlag = false;
            highlightObj = null;
         }

        public static UniytUIAutoService Ins
        {
            get { return ins; }
        }

        #region 处理PC相关的service
        public bool IsRunning()
        {
            return runningFlag;
        }

        public bool HasHighlightObj(){
            return highlightObj != null;
        }

        /// <summary>
        /// JsonUtility maps JSON keys onto RequestData fields by name; a request with taskId 7,
        /// action Click and locator Canvas/Ok queues a Click and returns 7, which the caller passes
        /// to GetRPCResponse.
        /// </summary>
        public string AddRPCRequest(string data)
        {
            RequestData r = JsonUtility.FromJson<RequestData> (data);
            RPCRequestQueue.Enqueue(r);
            return r.taskId;
        }

        public void AddRPCResponse(RequestData r, int resultCode, string msg = "", string extraInfo = "",string dtoData = "",string dtoType = "")
        {
            // Locked because GetRPCResponse dequeues from the same queue under aLock.
            lock (aLock) {
                ResponseData re = new ResponseData (r.taskId, resultCode, msg, extraInfo,dtoData,dtoType);
                RPCResponseQueue.Enqueue (re);
            }
        }

        /// <summary>
        /// Loops without sleeping, taking and releasing aLock on each pass so AddRPCResponse can
        /// enqueue in between; it does not return until a reply with the given taskId is dequeued.
        /// </summary>
        public string GetRPCResponse(string taskId)
        {
            string res;
            while (true) {
                lock (aLock) {
                    if (RPCResponseQueue.Count > 0) {
                        ResponseData r = RPCResponseQueue.Dequeue();
                        // A reply for another task is logged and discarded, and continue restarts
                        // the while loop.
                        if(r.taskId != taskId){
                            Debug.LogWarning("taskID 不一致，找到的是 " + r.taskId + " ,期望是 " + taskId);
                            continue;
                        }
                        // The whole ResponseData is serialized, dtoData and dtoType included, not
                        // its ToString form.
                        res = JsonUtility.ToJson(r);
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// GetMethod finds the public instance method whose name equals action exactly, and it is
        /// invoked with the request as its one argument, so every action takes a single
        /// RequestData. An unknown action makes GetMethod return null and Invoke throw; an
        /// exception inside an action arrives wrapped, and GetBaseException unwraps it so the FAIL
        /// reply carries the innermost message.
        /// </summary>
        public void RunRPCRequest()
        {
            while (RPCRequestQueue.Count != 0) {
                RequestData r = RPCRequestQueue.Dequeue();
                try {
                    this.GetType().GetMethod(r.action).Invoke(this, new object[]{ r });
                } catch (Exception e) {
                    AddRPCResponse(r, ResultCode.FAIL, e.GetBaseException().Message);
                }
            }
        }
        #endregion

        #region Action逻辑
        /// <summary>
        /// Runs as a worker job: parses the protocol number and typed parameters, calls the
        /// protocol through BaseTestService, yields the ServerResult, then queues one reply.
        /// paramList holds items separated by '#', each split at its first '_' into type and value,
        /// so int_5#string_a_b#bool_true gives 5, "a_b" and true.
        /// </summary>
        private IEnumerator<Yieldable> DoInterfaceCall(RequestData r){
            
            int protocol;
            List<object> paramList = new List<object> ();
            // Parsing has its own try because C# forbids yield return inside a try with a catch;
            // the catch ends the job with yield break, which keeps protocol definitely assigned
            // afterwards.
            try {
            protocol = Convert.ToInt32(r.protocol);
            if (r.paramList.IsNotBlank()) {

                 
                string[] strList = r.paramList.Split ('#');
                foreach (string item in strList) {
                    char[] separator = {'_'};   
                    string[] splited = item.Split (separator,2);
                    string type =  splited[0];
                    string value = splited[1];
                    if (type == "int") {
                        paramList.Add (Convert.ToInt32 (value));
                    } else if (type == "bool") {
                        paramList.Add (Convert.ToBoolean (value));
                    } else if (type == "string") {
                        paramList.Add (value);
                    } else if (type == "long") {
                        paramList.Add (Convert.ToInt64 (value));
                    } else if (type == "dto") {
                        // A dto value is split again at its first '_' into JSON and a class name
                        // looked up in the Assets.Src.SG.Server.DTO namespace, so the JSON part
                        // must contain no underscore.
                        string[] dtoSplited = value.Split (separator, 2);
                        string dtoData = dtoSplited [0];
                        string dtoType = dtoSplited [1];
                        Type type_ = Type.GetType (string.Format ("Assets.Src.SG.Server.DTO.{0}", dtoType));
                        object dto = JsonUtility.FromJson (dtoData, type_);
                        paramList.Add(dto);
                    } else {
                        // An unknown type, or an item with no '_', throws and becomes a FAIL reply
                        // with the exception message.
                        throw new Exception ("参数格式错误");
                    }
                }

            }
            } catch (Exception e) {
                AddRPCResponse (r, ResultCode.FAIL, e.Message);
                yield break;
            }

            ServerResult result = TestCenter.Services.TestService.Base.CallProtocol(protocol,paramList);
            yield return result;
            Debug.LogWarning (result);
            Debug.LogWarning (result.Succeed + "");
                

            // A failed call passes the response's own result code through; a server code other
            // than Response.SUCCESS becomes FAIL with the code in the message; success returns the
            // body as JSON plus its runtime type name, or "None" when the body is null.
            if (result.Succeed) {
                int code = result.Response.ResultCode;
                if (code != Response.SUCCESS) {
                    AddRPCResponse (r,ResultCode.FAIL,String.Format ("result code is {0}",code));
                } else {
                    string dtoData = JsonUtility.ToJson (result.Response.Body);
                    string dtoType = "None";
                    if (result.Response.Body.IsNotNull ()) {
                        dtoType = result.Response.Body.GetType ().ToString ();    
                    }
                    AddRPCResponse (r, ResultCode.SUCCESS, String.Format ("result code is {0}", code), string.Empty, dtoData, dtoType);
                }
            } else {
                AddRPCResponse (r, result.Response.ResultCode, "not success");    
            }
        }

        public void InterfaceCall(RequestData r)
        {
            // Returns at once; the reply is queued only when the job finishes, and GetRPCResponse
            // keeps waiting until then.
            DoInterfaceCall (r).RunAsJob ();
        }

        public void RunRequestFile(RequestData r)
        {
            int code;
            // paramList and locator go straight to BaseTestService, whose out code and description
            // become the reply.
            string description = TestCenter.Services.TestService.Base.RunRequestFile (r.paramList,r.locator, out code);
            AddRPCResponse (r, code, description);
        }

        public void Screenshot(RequestData r)
        {
            // paramList is the screenshot file name, and success is reported as soon as the
            // capture is requested.
            Application.CaptureScreenshot (r.paramList);
            AddRPCResponse (r, ResultCode.SUCCESS);
        }

        public void ClearPackage(RequestData r)
        {
            TestCenter.Services.TestService.Base.ClearPackage ();
            AddRPCResponse (r, ResultCode.SUCCESS);
        }

        public void AddRes(RequestData r)
        { 
            // protocol carries the resource type and paramList the amount; both must be integer
            // strings, e.g. 3 and 100 give AddRes(3, 100), or Convert throws and RunRPCRequest
            // replies FAIL.
            int resType = Convert.ToInt32 (r.protocol);
            int resValue = Convert.ToInt32 (r.paramList);
            TestCenter.Services.TestService.Base.AddRes (resType, resValue);
            AddRPCResponse (r, ResultCode.SUCCESS);
        }

        public void DelRes(RequestData r)
        {
            int resType = Convert.ToInt32 (r.protocol);
            int resValue = Convert.ToInt32 (r.paramList);
            TestCenter.Services.TestService.Base.DelRes (resType, resValue);
            AddRPCResponse (r, ResultCode.SUCCESS);   
        }

        public void GetResInfo(RequestData r)
        {
            // The info string travels in extraInfo, leaving msg empty.
            AddRPCResponse (r, ResultCode.SUCCESS, string.Empty, TestCenter.Services.TestService.Base.GetResInfo ());
        }

        public void GetPlayerInfo(RequestData r)
        {
            AddRPCResponse (r, ResultCode.SUCCESS, string.Empty, TestCenter.Services.TestService.Base.GetPlayerInfo ());
        }

        public void GetPackageInfo(RequestData r)
        {
            AddRPCResponse (r, ResultCode.SUCCESS, string.Empty, TestCenter.Services.TestService.Base.GetPackageInfo ());
        }

        public void GetFPS(RequestData r)
        {
            float fps = TestCenter.Services.TestService.Base.GetFPS ();
            // Two decimal places: 59.876 becomes 59.88.
            string fpsStr = fps.ToString("f2");
            AddRPCResponse (r, ResultCode.SUCCESS, string.Empty, fpsStr);
        }

        public void Click(RequestData r)
        {
            
            // _Find returns null for a missing or inactive object, answered with
            // GAMEOBJECT_NOT_FOUND plus the locator and extend text.
            GameObject obj = _Find(r);
            if (obj.IsNull ()) {
                AddRPCResponse (r, ResultCode.GAMEOBJECT_NOT_FOUND, "GameObject is not exists or is not active " + r.locator + " " + r.extend);
                return;
            }
           
            // ExecuteEvents.Execute sends the synthetic click only to handlers on obj itself, so
            // the locator must reach the object carrying the click handler.
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.pointerPress = obj;
            ExecuteEvents.Execute(obj, pointer, ExecuteEvents.pointerClickHandler);
            AddRPCResponse (r, ResultCode.SUCCESS, "Finish Click");
        }

        public void InputText(RequestData r)
        {
            GameObject obj = _Find(r);
            if (obj.IsNull ()) {
                AddRPCResponse (r, ResultCode.GAMEOBJECT_NOT_FOUND, "GameObject is not exists or is not active " + r.locator + " " + r.extend);
                return;
            }
            // The InputField may sit on obj or any child; its text is assigned directly.
            InputField input = obj.GetComponentInChildren<InputField> ();
            if (input.IsNotNull ()) {
                input.text = r.text;
                AddRPCResponse (r, ResultCode.SUCCESS, "Finish Input Text");
            } else {
                AddRPCResponse (r, ResultCode.FAIL, "InputField is not exists");
                return;
            }
        }

        public void Find(RequestData r)
        {
            GameObject obj = _Find(r);
            if (obj.IsNull ()) {
                AddRPCResponse (r, ResultCode.GAMEOBJECT_NOT_FOUND, "GameObject is not exists or is not active " + r.locator + " " + r.extend);
            } else {
                // Replies with the centre pixel as x_y with a top-left origin, e.g. 275_1590.
                Vector2 androidPosition = _ConvertToAndroidPosition (obj);
                AddRPCResponse (r, ResultCode.SUCCESS, string.Empty,string.Format("{0}_{1}",androidPosition.x,androidPosition.y));
            }
        }

        public void Restart(RequestData r)
        {
            SGGame.Ins.Restart ();
            LogData.Clear ();
            AddRPCResponse (r, ResultCode.SUCCESS, "Finish Restart");
            LogData.Clear ();
            TestManager.restartFlag = true;
        }

        public void Highlight(RequestData r)
        {
            GameObject obj = _Find(r);
            if (obj.IsNull ()) {
                AddRPCResponse (r, ResultCode.GAMEOBJECT_NOT_FOUND, "GameObject is not exists or is not active " + r.locator + " " + r.extend);
            } else {
                // Only records the request; _Highlight draws the mask later, so the reply comes
                // before anything is shown.
                AddRPCResponse (r, ResultCode.SUCCESS, "Finsish Highlight");
                highlightObj = r;
            }
        }

        /// <summary>
        /// Yields WaitForSeconds, so it must be driven as a Unity coroutine. It finds the object
        /// again from the saved request and clears that request, making HasHighlightObj false, then
        /// covers the object with a black Image of its rect size, parented to it and centred by a
        /// zero anchored position, and destroys the mask after secs seconds.
        /// </summary>
        public IEnumerator _Highlight(int secs)
        {
            GameObject obj = _Find(highlightObj);
            highlightObj = null;
            GameObject highlightMask = new GameObject();
            highlightMask.name = "highlightMask";
            Image image = highlightMask.AddComponent<UnityEngine.UI.Image>();
            image.color = Color.black;
            highlightMask.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetRectTrans().rect.width,obj.GetRectTrans().rect.height);
            highlightMask.AddTo(obj);
            highlightMask.transform.position = obj.transform.position;
            highlightMask.GetRectTrans().anchoredPosition = new Vector2(0,0);
            yield return new WaitForSeconds(secs);
            GameObject.DestroyObject (highlightMask);

        }
        #endregion

        #region Tool函数

        /// <summary>
        /// Converts a UI object's pivot position into the screen pixel of its centre with a
        /// top-left origin. Rect sizes are in reference-resolution units, so each axis is scaled by
        /// screen over reference before stepping from the pivot to the lower-left corner and then
        /// to the centre; y is flipped last because Unity screen y grows upward. Reference 720x1280
        /// on a 1080x1920 screen gives ratio 1.5: a 100x40 rect with pivot (0,0) at screen
        /// (200,300) has centre (275,330) and returns (275,1590).
        /// </summary>
        public Vector2 _ConvertToAndroidPosition(GameObject obj)
        {
            Canvas canvas = UnityEngine.GameObject.Find ("Canvas").GetComponent<Canvas>();

            RectTransform rectTransform = obj.GetRectTrans ();
            Vector2 posAndroid = RectTransformUtility.WorldToScreenPoint (canvas.worldCamera,rectTransform.position);
            Vector2 pivot = rectTransform.pivot;

            CanvasScaler cs = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
            float cwidth = cs.referenceResolution.x;
            float cheight = cs.referenceResolution.y;

            float w = Screen.width  / cwidth ;
            float h = Screen.height  / cheight ;

            Vector2 leftBtmPosAndroid = new Vector2(posAndroid.x - rectTransform.rect.width * w * pivot.x,posAndroid.y - rectTransform.rect.height * h * pivot.y);
            Vector2 CenterPosAndroid = new Vector2 (leftBtmPosAndroid.x + rectTransform.rect.width * w * 0.5f,leftBtmPosAndroid.y + rectTransform.rect.height * h * 0.5f);
            return new Vector2 (CenterPosAndroid.x,Screen.height - CenterPosAndroid.y);
        }

        /// <summary>
        /// Starts from GameObject.Find on locator, which only sees active objects, then applies
        /// each comma-separated step of extend. A name step descends with FindChild. A number n of
        /// zero or more picks index first-active-child + n; a negative n counts back from one past
        /// the last active child, and with no active child the base is 0. Children [hidden, A, B]
        /// with 1 give B; [A, B, hidden] with -1 give B. Any exception in the steps, or an inactive
        /// result, returns null.
        /// </summary>
        public GameObject _Find(RequestData r)
        {
            GameObject res = GameObject.Find (r.locator);
            try{
                if (res.IsNull ()) {
                    return null;
                }
            }catch(Exception e){
                Debug.LogWarning(e);
                return null;
            }


            if (r.extend.IsNotBlank ()) {

                string[] strs = r.extend.Split (',');

                try{
                    foreach (string s in strs) {

                        if (IsNumeric (s)) {
                            int position = Convert.ToInt32 (s);
                            if (position >= 0) {

                                int count = res.transform.childCount;
                                int activePos = 0;
                                for (int i = 0; i < count; i++) {
                                    GameObject child = res.GetChildAt(i);
                                    if(child.activeInHierarchy){
                                        activePos = i;
                                        break;
                                    }
                                }
                                position = activePos + position;
                                res = res.GetChildAt(position);
                            } else {
                                int count = res.transform.childCount;
                                int activePos = 0;
                                for (int i = count - 1; i >= 0; i--) {
                                    GameObject child = res.GetChildAt(i);
                                    if (child.activeInHierarchy) {
                                        activePos = i + 1;
                                        break;
                                    }
                                }
                                position = activePos + position;
                                res = res.GetChildAt (position);
                            }
                        } else {
                            res = res.transform.FindChild (s).gameObject;
                        }

                    }
                }catch(Exception e){
                    Debug.LogWarning(e);
                    return null;
                }
            }
            if (!res.activeInHierarchy) {
                return null;
            }
            return res;
        }

        /// <summary>
        /// True whenever Convert.ToInt32 accepts the text, e.g. "-2" but not "Item", so a
        /// numeric-looking name is always taken as an index step in _Find.
        /// </summary>
        public bool IsNumeric(string message)
        {
            try  
            {  
                Convert.ToInt32(message);  
                return true; 
            }  
            catch                
            {  
                return false;  
            }  
        }
        #endregion

        #region 启动相关Service

        /// <summary>
        /// Uses TestManager.portFromPy when positive, where a bind failure is logged and ends the
        /// call; otherwise, if testPort is still zero, the first port from 8086 to 9000 that Start
        /// accepts. The listener then goes to SGHttpServer, whose listen runs on a new thread.
        /// </summary>
        public void StartAutoServer()
        {
            if (TestManager.portFromPy > 0) {
                try {
                    listener = new TcpListener(TestManager.portFromPy);
                    listener.Start();
                    testPort = TestManager.portFromPy;
                } catch (Exception e) {
                    Debug.LogError (e);
                    return;
                }
            } else if (testPort == 0) {
                for (int i = 8086; i <= 9000; i++) {

                    try {
                        listener = new TcpListener (i);
                        listener.Start ();
                        testPort = i;
                    } catch (Exception) {
                        continue;
                    }  
                    // break follows the try, so it runs only after Start succeeded; a failed port
                    // reaches continue and the next one is tried.
                    break;
                }  
            }   
            
            try{
                SGHttpServer server = new SGHttpServer(listener);
                Thread thrd = new Thread(server.listen);  
                thrd.Start();  
                Debug.LogWarning ("SGTestServer Start");
                TestService.Log.Add("SGTestServer Start");
                runningFlag = true;
            }catch(Exception e){
                // Startup failures go to the Unity log, the Log service and LogData.errorLog, and
                // runningFlag stays unchanged.
                Debug.LogError(e);
                TestService.Log.Add(e.ToString());
                LogData.errorLog = e.ToString();
            }
        }

        public void StopAutoServer()
        {
            listener.Stop();
            runningFlag = false;
            // Clearing testPort lets the next StartAutoServer choose a port again.
            testPort = 0;
        }

        #endregion

    }
}
