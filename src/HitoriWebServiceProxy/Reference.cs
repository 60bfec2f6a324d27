namespace Hitori.HitoriWebServiceProxy {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/")]
    public interface HitoriWebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Submit")]
        Hitori.HitoriWebServiceProxy.SubmitResponse Submit(Hitori.HitoriWebServiceProxy.SubmitRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetResults")]
        Hitori.HitoriWebServiceProxy.GetResultsResponse GetResults(Hitori.HitoriWebServiceProxy.GetResultsRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public partial class SubmitResponse {
        
        [MessageBodyMember(Name="SubmitResponse", Namespace="http://tempuri.org/", Order=0)]
        public Hitori.HitoriWebServiceProxy.SubmitResponseBody Body;
        
        public SubmitResponse() {
        }
        
        public SubmitResponse(Hitori.HitoriWebServiceProxy.SubmitResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public partial class SubmitRequest {
        
        [MessageBodyMember(Name="Submit", Namespace="http://tempuri.org/", Order=0)]
        public Hitori.HitoriWebServiceProxy.SubmitRequestBody Body;
        
        public SubmitRequest() {
        }
        
        public SubmitRequest(Hitori.HitoriWebServiceProxy.SubmitRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetResultsResponse {
        
        [MessageBodyMember(Name="GetResultsResponse", Namespace="http://tempuri.org/", Order=0)]
        public Hitori.HitoriWebServiceProxy.GetResultsResponseBody Body;
        
        public GetResultsResponse() {
        }
        
        public GetResultsResponse(Hitori.HitoriWebServiceProxy.GetResultsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetResultsRequest {
        
        [MessageBodyMember(Name="GetResults", Namespace="http://tempuri.org/", Order=0)]
        public Hitori.HitoriWebServiceProxy.GetResultsRequestBody Body;
        
        public GetResultsRequest() {
        }
        
        public GetResultsRequest(Hitori.HitoriWebServiceProxy.GetResultsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class HitoriWebServiceSoapClient : System.ServiceModel.ClientBase<HitoriWebServiceSoap>, HitoriWebServiceSoap {

        #region Private fields
        private static HitoriWebServiceSoapClient _instance;
        #endregion

        #region Properties
        public static HitoriWebServiceSoapClient Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new HitoriWebServiceSoapClient(new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress(Constants.WEB_SERVICE_ADDRESS));
                }

                return _instance;
            }
        }
        #endregion

        public HitoriWebServiceSoapClient() {
        }
        
        public HitoriWebServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public HitoriWebServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public HitoriWebServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public HitoriWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Hitori.HitoriWebServiceProxy.SubmitResponse Hitori.HitoriWebServiceProxy.HitoriWebServiceSoap.Submit(Hitori.HitoriWebServiceProxy.SubmitRequest request) {
            return base.Channel.Submit(request);
        }
        
        public void Submit(byte[] resultData) {
            Hitori.HitoriWebServiceProxy.SubmitRequest inValue = new Hitori.HitoriWebServiceProxy.SubmitRequest();
            inValue.Body = new Hitori.HitoriWebServiceProxy.SubmitRequestBody();
            inValue.Body.resultData = resultData;
            ((Hitori.HitoriWebServiceProxy.HitoriWebServiceSoap)(this)).Submit(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Hitori.HitoriWebServiceProxy.GetResultsResponse Hitori.HitoriWebServiceProxy.HitoriWebServiceSoap.GetResults(Hitori.HitoriWebServiceProxy.GetResultsRequest request) {
            return base.Channel.GetResults(request);
        }
        
        public Hitori.HitoriWebServiceProxy.TransferingResultData[] GetResults(int period, int level) {
            Hitori.HitoriWebServiceProxy.GetResultsRequest inValue = new Hitori.HitoriWebServiceProxy.GetResultsRequest();
            inValue.Body = new Hitori.HitoriWebServiceProxy.GetResultsRequestBody();
            inValue.Body.period = period;
            inValue.Body.level = level;
            Hitori.HitoriWebServiceProxy.GetResultsResponse retVal = ((Hitori.HitoriWebServiceProxy.HitoriWebServiceSoap)(this)).GetResults(inValue);
            return retVal.Body.GetResultsResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SubmitResponseBody {
        
        public SubmitResponseBody() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SubmitRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] resultData;
        
        public SubmitRequestBody() {
        }
        
        public SubmitRequestBody(byte[] resultData) {
            this.resultData = resultData;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TransferingResultData", Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public partial class TransferingResultData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime dateField;
        
        private int gameLevelField;
        
        private System.DateTime gameTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string playerNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string playerCountryField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                if ((this.dateField.Equals(value) != true)) {
                    this.dateField = value;
                    this.RaisePropertyChanged("Date");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int GameLevel {
            get {
                return this.gameLevelField;
            }
            set {
                if ((this.gameLevelField.Equals(value) != true)) {
                    this.gameLevelField = value;
                    this.RaisePropertyChanged("GameLevel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime GameTime {
            get {
                return this.gameTimeField;
            }
            set {
                if ((this.gameTimeField.Equals(value) != true)) {
                    this.gameTimeField = value;
                    this.RaisePropertyChanged("GameTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string PlayerName {
            get {
                return this.playerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.playerNameField, value) != true)) {
                    this.playerNameField = value;
                    this.RaisePropertyChanged("PlayerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string PlayerCountry {
            get {
                return this.playerCountryField;
            }
            set {
                if ((object.ReferenceEquals(this.playerCountryField, value) != true)) {
                    this.playerCountryField = value;
                    this.RaisePropertyChanged("PlayerCountry");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetResultsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int period;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int level;
        
        public GetResultsRequestBody() {
        }
        
        public GetResultsRequestBody(int period, int level) {
            this.period = period;
            this.level = level;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetResultsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Hitori.HitoriWebServiceProxy.TransferingResultData[] GetResultsResult;
        
        public GetResultsResponseBody() {
        }
        
        public GetResultsResponseBody(Hitori.HitoriWebServiceProxy.TransferingResultData[] GetResultsResult) {
            this.GetResultsResult = GetResultsResult;
        }
    }
}
