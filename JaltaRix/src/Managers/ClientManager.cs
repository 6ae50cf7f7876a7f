using JaltaRix.Services.Api;

namespace JaltaRix.Managers
{
}
