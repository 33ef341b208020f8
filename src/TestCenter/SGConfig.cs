/*
 * Holds writable static settings: an auto-start flag for the test server and three init times.
 */
namespace TestCenter {
    class SGConfig {

        public static bool AUTO_START_TEST_SERVER = true;

        public static int ANDROID_INIT_TIME = 12;

        public static int WIN_INIT_TIME = 6;

        public static int RELOAD_INIT_TIME = 8;
    }
}
