using JaltaRix.Extensions;
using JaltaRix.Services.Api;

namespace JaltaRix.Managers
{
}
