// Stand-in for the native library of the legacy VCI device, which is hardware and not here. It
// behaves like a device connected over USB: it keeps the construct/connect state, reports access
// media 4 (USB) and flags without errors, and its self-test writes a report to the given path.
// Built as libLegacyVCINative.so, which Mono loads for the DllImport name "LegacyVCINative.dll".
#include <cstdio>
#include <cstring>
#include <ctime>
#include <string>

namespace
{
    const int UsbAccessMedia = 4;
    const int ErrorNotConstructed = 0x1001;
    const int ErrorNotConnected = 0x1002;
    const int ErrorReportNotWritten = 0x3001;

    bool constructed = false;
    bool connected = false;
    std::string lastError;

    int Fail(int code, const std::string& text)
    {
        lastError = text;
        return code;
    }
}

extern "C"
{
    int STConstruct()
    {
        constructed = true;
        lastError.clear();
        return 0;
    }

    int STDeconstruct()
    {
        if (!constructed) return Fail(ErrorNotConstructed, "Runtime is not constructed.");
        constructed = false;
        return 0;
    }

    // C# marshals bool as a 4-byte BOOL, so the flags are returned as int.
    int STIsConstructed() { return constructed; }

    int STConnect(const char* args)
    {
        if (!constructed) return Fail(ErrorNotConstructed, "Runtime is not constructed.");
        connected = true;
        return 0;
    }

    int STDisconnect()
    {
        if (!connected) return Fail(ErrorNotConnected, "Device is not connected.");
        connected = false;
        return 0;
    }

    int STIsConnected() { return connected; }

    int STGetAccessMedia(int* usedAccessMedia)
    {
        if (!constructed) return Fail(ErrorNotConstructed, "Runtime is not constructed.");
        *usedAccessMedia = UsbAccessMedia;
        return 0;
    }

    int STGetDwFlags(unsigned long long* dwFlags)
    {
        if (!constructed) return Fail(ErrorNotConstructed, "Runtime is not constructed.");
        *dwFlags = 0;
        return 0;
    }

    // Called first with an empty buffer to learn the length (terminator included), then to fill it.
    void STGetLastError(char* str, int* len)
    {
        int needed = static_cast<int>(lastError.size()) + 1;
        if (*len >= needed) std::memcpy(str, lastError.c_str(), needed);
        *len = needed;
    }

    int STSetBuzzer(int duration, int frequency) { return connected; }

    int STRunSelfTest(const char* targetPath)
    {
        if (!connected) return Fail(ErrorNotConnected, "Device is not connected.");
        FILE* report = std::fopen(targetPath, "w");
        if (report == nullptr) return Fail(ErrorReportNotWritten, std::string("Cannot write the self-test report to ") + targetPath + ".");
        std::time_t now = std::time(nullptr);
        char time[32];
        std::strftime(time, sizeof time, "%Y-%m-%d %H:%M:%S", std::localtime(&now));
        std::fprintf(report, "Legacy VCI self-test %s\nAccess media: USB (%d)\nFlags: 0x00000000\nMemory: passed\nFirmware: passed\nInterfaces: passed\nResult: passed\n", time, UsbAccessMedia);
        std::fclose(report);
        return 0;
    }

    int RunSelfTest() { return STRunSelfTest("LegacyVCI.txt"); }
}
