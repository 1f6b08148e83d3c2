/* i6scm: a STAND-IN for the Windows Service Control Manager, not part of the product.
   Linux has no SCM; I6SRVCX.exe (004_part/src/I6srvcx.cs) calls ADVAPI32.dll and kernel32.dll,
   which I6SRVCX.exe.config maps to this library (libi6scm.so beside the exe).
   It keeps a record per service in $I6SCM_DIR (default /var/lib/i6scm): NAME.path holds the
   program path, NAME.lock is mono-service's lock file (the PID while the service runs).
   StartService runs `mono-service -l:NAME.lock PATH`; ControlService(STOP) sends SIGTERM.
   Errors are the Win32 codes I6srvcx.cs checks (1073, 1056, 1060), read back by GetLastError. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <signal.h>
#include <sys/stat.h>

#define ERROR_ACCESS_DENIED            5
#define ERROR_INVALID_HANDLE           6
#define ERROR_SERVICE_REQUEST_TIMEOUT  1053
#define ERROR_SERVICE_ALREADY_RUNNING  1056
#define ERROR_SERVICE_DOES_NOT_EXIST   1060
#define ERROR_SERVICE_NOT_ACTIVE       1062
#define ERROR_SERVICE_EXISTS           1073
#define SCM_HANDLE 64                   /* handles 1..63 name a service */

typedef struct { int type, state, accepted, exit_code, specific, checkpoint, wait_hint; } SERVICE_STATUS;

static int last_error;
static char names[SCM_HANDLE][256];

static const char *dir(void) { const char *d = getenv("I6SCM_DIR"); return d && *d ? d : "/var/lib/i6scm"; }
static void rec(char *o, size_t n, const char *name, const char *ext) { snprintf(o, n, "%s/%s.%s", dir(), name, ext); }
static int fail(int e) { last_error = e; return 0; }
static const char *name_of(int h) { return (h >= 1 && h < SCM_HANDLE && names[h][0]) ? names[h] : NULL; }
static int new_handle(const char *name) {
	for (int i = 1; i < SCM_HANDLE; i++)
		if (!names[i][0]) { snprintf(names[i], sizeof names[i], "%s", name); return i; }
	return fail(ERROR_INVALID_HANDLE);
}
static int running_pid(const char *name) {
	char p[512]; rec(p, sizeof p, name, "lock");
	FILE *f = fopen(p, "r"); if (!f) return 0;
	int pid = 0; if (1 != fscanf(f, "%d", &pid)) pid = 0;
	fclose(f);
	return (pid > 0 && 0 == kill(pid, 0)) ? pid : 0;
}

int OpenSCManager(const char *machine, const char *db, int access_i) {
	mkdir(dir(), 0755);
	return 0 == access(dir(), W_OK) ? SCM_HANDLE : fail(ERROR_ACCESS_DENIED);
}
int CreateService(int scm, const char *name, const char *display, int acc, int type, int start, int errctl,
		const char *path, const char *group, int tag, const char *deps, const char *user, const char *pwd) {
	char p[512];
	if (SCM_HANDLE != scm) return fail(ERROR_INVALID_HANDLE);
	rec(p, sizeof p, name, "path");
	if (0 == access(p, F_OK)) return fail(ERROR_SERVICE_EXISTS);
	FILE *f = fopen(p, "w"); if (!f) return fail(ERROR_ACCESS_DENIED);
	fprintf(f, "%s\n", path);
	fclose(f);
	return new_handle(name);
}
int OpenService(int scm, const char *name, int acc) {
	char p[512];
	if (SCM_HANDLE != scm) return fail(ERROR_INVALID_HANDLE);
	rec(p, sizeof p, name, "path");
	return 0 == access(p, F_OK) ? new_handle(name) : fail(ERROR_SERVICE_DOES_NOT_EXIST);
}
int StartService(int h, int argc, const char **argv) {
	const char *name = name_of(h);
	char p[512], lock[512], bin[512] = "", cmd[2048];
	if (!name) return fail(ERROR_INVALID_HANDLE);
	if (running_pid(name)) return fail(ERROR_SERVICE_ALREADY_RUNNING);
	rec(p, sizeof p, name, "path"); rec(lock, sizeof lock, name, "lock");
	FILE *f = fopen(p, "r"); if (!f) return fail(ERROR_SERVICE_DOES_NOT_EXIST);
	if (!fgets(bin, sizeof bin, f)) bin[0] = 0;
	fclose(f);
	bin[strcspn(bin, "\n")] = 0;
	unlink(lock);                                   /* mono-service will not start over a stale lock */
	snprintf(cmd, sizeof cmd, "mono-service '-l:%s' '%s'", lock, bin);
	if (0 != system(cmd)) return fail(ERROR_SERVICE_REQUEST_TIMEOUT);
	for (int i = 0; i < 300; i++) {                 /* up to 30 s for the lock file */
		if (running_pid(name)) return 1;
		usleep(100000);
	}
	return fail(ERROR_SERVICE_REQUEST_TIMEOUT);
}
int ControlService(int h, int control, SERVICE_STATUS *st) {
	const char *name = name_of(h);
	if (!name) return fail(ERROR_INVALID_HANDLE);
	int pid = running_pid(name);
	if (st) { memset(st, 0, sizeof *st); st->type = 0x10; st->state = 1; }   /* own process, stopped */
	if (!pid) return fail(ERROR_SERVICE_NOT_ACTIVE);
	if (1 != control) return fail(ERROR_ACCESS_DENIED);                    /* only SERVICE_CONTROL_STOP */
	kill(pid, SIGTERM);
	for (int i = 0; i < 300 && 0 == kill(pid, 0); i++) usleep(100000);
	if (st && 0 == kill(pid, 0)) st->state = 3;                             /* still stop pending */
	return 1;
}
int DeleteService(int h) {
	const char *name = name_of(h);
	char p[512];
	if (!name) return fail(ERROR_INVALID_HANDLE);
	rec(p, sizeof p, name, "path");
	return 0 == unlink(p) ? 1 : fail(ERROR_SERVICE_DOES_NOT_EXIST);
}
void CloseServiceHandle(int h) { if (h >= 1 && h < SCM_HANDLE) names[h][0] = 0; }
int GetLastError(void) { return last_error; }
