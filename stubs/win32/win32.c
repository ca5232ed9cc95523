/* Stand-in for Windows' session and window functions (user32, wtsapi32, kernel32) under Mono: one
   active console session (id 1) for the current user; another computer is reached when its name
   resolves here; logoff and messages are printed, nothing is ended. */
#include <netdb.h>
#include <pwd.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define SESSION_ID 1
#define WTS_ACTIVE 0
#define WTS_DISCONNECTED 4
#define THIS_SERVER ((void *)1)

static int logged_off;

typedef struct { int session_id; char *station; int state; } session_info;

static const char *user_name(void)
{
    struct passwd *pw = getpwuid(geteuid());
    return pw ? pw->pw_name : "";
}

static const char *machine_name(void)
{
    static char host[256];
    if (gethostname(host, sizeof host - 1) != 0)
        host[0] = 0;
    char *dot = strchr(host, '.');
    if (dot)
        *dot = 0;
    return host;
}

/* This machine answers by its own name or none; another computer answers when its name resolves
   here, with a handle that holds its name; any other is not reachable. */
void *WTSOpenServer(const char *name)
{
    if (name == NULL || *name == 0 || strcasecmp(name, machine_name()) == 0)
        return THIS_SERVER;
    struct addrinfo *addresses;
    if (getaddrinfo(name, NULL, NULL, &addresses) == 0) {
        freeaddrinfo(addresses);
        return strdup(name);
    }
    fprintf(stderr, "win32 stand-in: terminal server %s not reachable\n", name);
    return NULL;
}

void WTSCloseServer(void *server)
{
    if (server != NULL && server != THIS_SERVER)
        free(server);
}

void WTSFreeMemory(void *memory)
{
    free(memory);
}

int WTSEnumerateSessions(void *server, int reserved, int version, session_info **sessions, int *count)
{
    (void)reserved; (void)version;
    if (server != THIS_SERVER)
        return 0;
    *sessions = malloc(sizeof(session_info));
    (*sessions)->session_id = SESSION_ID;
    (*sessions)->station = "Console";
    (*sessions)->state = logged_off ? WTS_DISCONNECTED : WTS_ACTIVE;
    *count = 1;
    return 1;
}

/* Info classes: 4 session id, 5 user name, 6 station name, 7 domain, 8 connect state, 10 client name. */
int WTSQuerySessionInformation(void *server, int session, int info_class, void **buffer, unsigned int *bytes)
{
    if (server != THIS_SERVER || session != SESSION_ID)
        return 0;
    if (info_class == 4 || info_class == 8) {
        int *value = malloc(sizeof(int));
        *value = info_class == 4 ? SESSION_ID : (logged_off ? WTS_DISCONNECTED : WTS_ACTIVE);
        *buffer = value;
        *bytes = sizeof(int);
        return 1;
    }
    const char *text = "";
    if (info_class == 5 && !logged_off)
        text = user_name();
    else if (info_class == 6)
        text = "Console";
    else if (info_class == 7 || info_class == 10)
        text = machine_name();
    *buffer = strdup(text);
    *bytes = strlen(text) + 1;
    return 1;
}

int WTSLogoffSession(void *server, int session, int wait)
{
    (void)wait;
    if (server != NULL && server != THIS_SERVER) {
        fprintf(stderr, "win32 stand-in: session %d on %s logged off\n", session, (char *)server);
        return 1;
    }
    if (server == NULL || session != SESSION_ID)
        return 0;
    logged_off = 1;
    fprintf(stderr, "win32 stand-in: session %d of %s logged off\n", session, user_name());
    return 1;
}

int WTSSendMessage(void *server, int session, const char *title, int title_length, const char *message,
                   int message_length, int style, int timeout, int *response, int wait)
{
    (void)title_length; (void)message_length; (void)style; (void)timeout; (void)wait;
    if (server != THIS_SERVER || session != SESSION_ID)
        return 0;
    fprintf(stderr, "win32 stand-in: message to session %d: %s: %s\n", session, title, message);
    *response = 1; /* IDOK */
    return 1;
}

unsigned int WTSGetActiveConsoleSessionId(void)
{
    return SESSION_ID;
}

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    fprintf(stderr, "win32 stand-in: sign-out asked (flags 0x%x, reason 0x%x)\n", flags, reason);
    return 1;
}

/* Window long values, kept per handle and index. */
static struct { void *window; int index; int value; } longs[256];
static int long_count;

int GetWindowLong(void *window, int index)
{
    for (int i = 0; i < long_count; i++)
        if (longs[i].window == window && longs[i].index == index)
            return longs[i].value;
    return 0;
}

int SetWindowLong(void *window, int index, int value)
{
    for (int i = 0; i < long_count; i++)
        if (longs[i].window == window && longs[i].index == index) {
            int previous = longs[i].value;
            longs[i].value = value;
            return previous;
        }
    if (long_count < 256) {
        longs[long_count].window = window;
        longs[long_count].index = index;
        longs[long_count++].value = value;
    }
    return 0;
}
