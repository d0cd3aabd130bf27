/*
 * Sends design and tech-data requests as POST calls and waits for each reply before returning.
 * Every public method hands its input to the private Post helper. Post builds the address from the
 * base URL in the PlatformAppUrl environment variable plus the name of the calling method. Callers
 * can use the shared Instance or construct their own object.
 */
using BelraNex.Contract.CS;
using BelraNex.Contracts.VELVORA;
using System;
using System.Runtime.CompilerServices;

namespace BelraNex
{
    public class BriroLixApiService
    {
        private readonly string _apiUrl;
        private readonly RestService _restService;
        /// <summary>
        /// Lazy uses thread-safe creation by default, so concurrent first reads of Instance still
        /// build only one object.
        /// </summary>
        private static readonly Lazy<BriroLixApiService> _instance =
        new Lazy<BriroLixApiService>(() => new BriroLixApiService());
        public static BriroLixApiService Instance { get { return _instance.Value; } }

        public BriroLixApiService()
        {
            _apiUrl = Environment.GetEnvironmentVariable("PlatformAppUrl");
            _restService = new RestService();
        }
        /// <summary>
        /// False when PlatformAppUrl is unset or empty. Post still runs in that case, with a
        /// relative address such as "/CS".
        /// </summary>
        public bool IsConfigured => !string.IsNullOrEmpty(_apiUrl);
        /// <summary>
        /// CallerMemberName fills moduleName with the caller's name, so VELVORA posts to
        /// "{url}/VELVORA" and renaming a public method changes its route. Reading Result makes the
        /// call wait until the reply is available.
        /// </summary>
        private TOut Post<TOut, TIn>(TIn input, [CallerMemberName] string moduleName = null)
            => _restService.PostAsync<TOut, TIn>($"{_apiUrl}/{moduleName}", input).Result;

        public VELVORA_Design_Output VELVORA(VELVORA_Design_Input input) 
            => Post<VELVORA_Design_Output, VELVORA_Design_Input>(input);
        public CS_Design_Output CS(CS_Design_Input input) 
            => Post<CS_Design_Output, CS_Design_Input>(input);
        public VELVORA_TechData_Output VELVORA_TechData(VELVORA_TechData_Input input) 
            => Post<VELVORA_TechData_Output, VELVORA_TechData_Input>(input);
        public HELICOM_Design_Output HELICOM(HELICOM_Design_Input input) 
            => Post<HELICOM_Design_Output, HELICOM_Design_Input>(input);
        public CS_TechData_Output CS_TechData(CS_TechData_Input input) 
            => Post<CS_TechData_Output, CS_TechData_Input>(input);
    }

}
