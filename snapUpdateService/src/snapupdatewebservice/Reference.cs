namespace snapUpdateService.snapupdatewebservice {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Reporting", ConfigurationName="snapupdatewebservice.Reporting")]
    public interface Reporting {
        
        [System.ServiceModel.OperationContractAttribute(Action="https://download.vendor.example/snapUpdate/reporting.php", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="errorcode")]
        int Send(string auth, snapUpdateService.snapupdatewebservice.ClientStatus status);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://download.vendor.example/snapUpdate/reporting.php", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="errorcode")]
        System.Threading.Tasks.Task<int> SendAsync(string auth, snapUpdateService.snapupdatewebservice.ClientStatus status);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="Reporting")]
    public partial class ClientStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string hardwareidField;
        
        private string machinenameField;
        
        private string snapupdateversionField;
        
        private string snapserveripField;
        
        private string snapversionField;
        
        private int installdurationField;

        private string errorsnapversionField;

        private int errornumberField;

        private string errormessageField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string hardwareid {
            get {
                return this.hardwareidField;
            }
            set {
                this.hardwareidField = value;
                this.RaisePropertyChanged("hardwareid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string machinename {
            get {
                return this.machinenameField;
            }
            set {
                this.machinenameField = value;
                this.RaisePropertyChanged("machinename");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string snapupdateversion {
            get {
                return this.snapupdateversionField;
            }
            set {
                this.snapupdateversionField = value;
                this.RaisePropertyChanged("snapupdateversion");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string snapserverip {
            get {
                return this.snapserveripField;
            }
            set {
                this.snapserveripField = value;
                this.RaisePropertyChanged("snapserverip");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string snapversion {
            get {
                return this.snapversionField;
            }
            set {
                this.snapversionField = value;
                this.RaisePropertyChanged("snapversion");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public int installduration {
            get {
                return this.installdurationField;
            }
            set {
                this.installdurationField = value;
                this.RaisePropertyChanged("installduration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public string errorsnapversion {
            get {
                return this.errorsnapversionField;
            }
            set {
                this.errorsnapversionField = value;
                this.RaisePropertyChanged("errorsnapversion");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public int errornumber {
            get {
                return this.errornumberField;
            }
            set {
                this.errornumberField = value;
                this.RaisePropertyChanged("errornumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string errormessage {
            get {
                return this.errormessageField;
            }
            set {
                this.errormessageField = value;
                this.RaisePropertyChanged("errormessage");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ReportingChannel : snapUpdateService.snapupdatewebservice.Reporting, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ReportingClient : System.ServiceModel.ClientBase<snapUpdateService.snapupdatewebservice.Reporting>, snapUpdateService.snapupdatewebservice.Reporting {
        
        public ReportingClient() {
        }
        
        public ReportingClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ReportingClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReportingClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReportingClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int Send(string auth, snapUpdateService.snapupdatewebservice.ClientStatus status) {
            return base.Channel.Send(auth, status);
        }
        
        public System.Threading.Tasks.Task<int> SendAsync(string auth, snapUpdateService.snapupdatewebservice.ClientStatus status) {
            return base.Channel.SendAsync(auth, status);
        }
    }
}
