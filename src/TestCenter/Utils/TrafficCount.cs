/*
 * Records outgoing requests and their responses as text lines while recording is active, then
 * writes them to a file. StartRecord sets Flag and attaches two handlers to the system request and
 * response events. Both handlers are created once and cached in static fields, and StopRecord
 * detaches those same cached instances. Lines collect in one shared static list, which neither
 * StopRecord nor WriteToFile clears.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Assets.Src.SG.System;
using FF.Event;

namespace TestCenter.Utils {
    public class TrafficCount {
        private static List<string> trafficInfo = new List<string>();

        /// <summary>
        /// Read by the test panel to choose between its start and stop buttons; neither handler
        /// checks it.
        /// </summary>
        public static bool Flag = false;

        public static void Add(string s) {
            trafficInfo.Add(s);
        }

        public static void StartRecord() {
            Flag = true;
            FF.Event.Event<ServerService, Request> requestEvent = EventHelper.Ins.Get<SystemEventGroup>().onRequest;
            // The handler is built only on the first start and reused afterwards, so RemoveHandler
            // in StopRecord receives the same instance that was added.
            if (requestHandler == null) {
                requestHandler = (ss, req) => {
                    // Protocol -1 is skipped on both events; a request becomes
                    // "protocol=N,paramList=[...]" holding the converted params joined by the
                    // ToString(",") extension, and a null ParamList gives "[]".
                    if (req.Protocol != -1) {
                        string paramStr = "[";
                        if (req.ParamList.IsNotNull()) {
                            List<string> paramList = new List<string>();
                            foreach (object param in req.ParamList) {
                                paramList.Add(param.ToString());
                            }
                            paramStr += paramList.ToString(",");
                        }
                        paramStr += "]";
                        Add(string.Format("protocol={0},paramList={1}", req.Protocol, paramStr));
                    }
                };
            }
            requestEvent.AddHandler(requestHandler, 0, false);
            FF.Event.Event<ServerService, Response> responseEvent = EventHelper.Ins.Get<SystemEventGroup>().onResponse;
            if (responseHandler == null) {
                responseHandler = (ss, resp) => {
                    if (resp.Protocol != -1) {
                        // A response adds its protocol number followed by a fixed suffix, so its
                        // line can be matched to the earlier request line.
                        Add(resp.Protocol + "结束");
                    }
                };
            }
            responseEvent.AddHandler(responseHandler, 0, false);
        }
        static Handler<ServerService, Request> requestHandler;
        static Handler<ServerService, Response> responseHandler;
        public static void StopRecord() {
            Flag = false;
            // Removes only the two handlers added by StartRecord.
            EventHelper.Ins.Get<SystemEventGroup>().onRequest.RemoveHandler(requestHandler);
            EventHelper.Ins.Get<SystemEventGroup>().onResponse.RemoveHandler(responseHandler);
        }

        public static void WriteToFile(string filePath) {
            // StreamWriter(string) creates or overwrites the file; entries are written one per
            // line in the order they were recorded.
            StreamWriter sw = new StreamWriter(filePath);
            foreach (string s in trafficInfo) {
                sw.WriteLine(s);
            }
            sw.Close();
            Debug.LogWarning("成功保存");
        }
    }
}
